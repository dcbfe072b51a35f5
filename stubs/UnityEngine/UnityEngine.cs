// A stand-in for the Unity engine, not the engine: only the members that the scripts call, each
// doing plainly what they ask of it. Whoever plays the host (the example, the tests) calls Start
// and Update through SendMessage and sets Time as frames pass.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		// Destroying a GameObject here only deactivates it.
		public static void Destroy( Object obj )
		{
			( (GameObject)obj ).SetActive( false );
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
	}

	public class MonoBehaviour : Component
	{
	}

	public class GameObject : Object
	{
		public string name;
		private List<Component> mComponents = new List<Component>();
		private List<Component> mAsleep = new List<Component>();

		public Transform transform { get; private set; }
		public Renderer renderer { get; private set; }
		public bool activeSelf { get; private set; }

		public GameObject( string name )
		{
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			renderer = AddComponent<Renderer>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			mComponents.Add( component );
			mAsleep.Add( component );
			SetActive( activeSelf );
			return component;
		}

		public void SetActive( bool value )
		{
			activeSelf = value;
			// As in Unity, a component's Awake waits until its GameObject is active, so a host can
			// set its fields first.
			while( activeSelf && mAsleep.Count > 0 )
			{
				Component component = mAsleep[ 0 ];
				mAsleep.RemoveAt( 0 );
				Call( component, "Awake" );
			}
		}

		public void SendMessage( string methodName )
		{
			foreach( Component component in mComponents )
			{
				Call( component, methodName );
			}
		}

		// Calls the most derived declaration of the method, private or public, where there is one.
		private static void Call( Component component, string methodName )
		{
			for( Type type = component.GetType(); type != null; type = type.BaseType )
			{
				MethodInfo method = type.GetMethod( methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null );
				if( method != null )
				{
					method.Invoke( component, BindingFlags.DoNotWrapExceptions, null, null, null );
					return;
				}
			}
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3( 1.0f, 1.0f, 1.0f );

		public void Translate( Vector3 translation )
		{
			position = new Vector3( position.x + translation.x, position.y + translation.y, position.z + translation.z );
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Material : Object
	{
		public Color color;
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color( float r, float g, float b )
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1.0f;
		}

		public static Color white { get { return new Color( 1.0f, 1.0f, 1.0f ); } }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2( float x, float y )
		{
			this.x = x;
			this.y = y;
		}

		public float sqrMagnitude { get { return x * x + y * y; } }

		public static Vector2 operator -( Vector2 a, Vector2 b )
		{
			return new Vector2( a.x - b.x, a.y - b.y );
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		// As in Unity, a vector too short to have a direction normalizes to zero.
		public Vector3 normalized
		{
			get
			{
				float length = MathF.Sqrt( x * x + y * y + z * z );
				return length > 1E-05f ? new Vector3( x / length, y / length, z / length ) : new Vector3();
			}
		}

		public static Vector3 operator -( Vector3 a, Vector3 b )
		{
			return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z );
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect( float x, float y, float width, float height )
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public static float Abs( float f ) { return Math.Abs( f ); }
	}

	public static class Random
	{
		public static float Range( float min, float max ) { return min + System.Random.Shared.NextSingle() * ( max - min ); }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class Debug
	{
		public static void Log( object message ) { Console.WriteLine( message ); }
	}

	public static class Application
	{
		public static bool isPlaying = true;
	}

	public static class AudioListener
	{
		public static float volume = 1.0f;
	}

	public class AudioClip : Object
	{
		// A clip made directly is loaded; one from WWW becomes ready when its bytes arrive.
		public bool isReadyToPlay = true;
		public float length;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		private bool mPlaying;
		private float mStartTime;

		// Plays until Stop, or until its clip's length has passed.
		public bool isPlaying { get { return mPlaying && ( clip == null || Time.time - mStartTime < clip.length ); } }

		public void Play()
		{
			mPlaying = true;
			mStartTime = Time.time;
		}

		public void Stop()
		{
			mPlaying = false;
		}
	}

	public class WWW
	{
		private Task<byte[]> mBytes;

		// Starts reading a file:// or http:// url in the background.
		public WWW( string url )
		{
			Uri uri = new Uri( url );
			mBytes = uri.IsFile ? Task.Run( () => File.ReadAllBytes( uri.LocalPath ) ) : new HttpClient().GetByteArrayAsync( uri );
		}

		// The clip is ready once the bytes arrive; its length is the data size over the bytes a
		// second of a plain 44-byte WAV header. A url that cannot be read leaves it never ready.
		public AudioClip GetAudioClip( bool threeD, bool stream )
		{
			AudioClip clip = new AudioClip { isReadyToPlay = false };
			mBytes.ContinueWith( task =>
			{
				byte[] bytes = task.Result;
				clip.length = (float)BitConverter.ToInt32( bytes, 40 ) / BitConverter.ToInt32( bytes, 28 );
				clip.isReadyToPlay = true;
			}, TaskContinuationOptions.OnlyOnRanToCompletion );
			return clip;
		}
	}

	public class ExecuteInEditModeAttribute : Attribute
	{
	}
}
