/*
 * Declares a serializable integer 2D vector with value comparison, cloning and string
 * concatenation, plus an empty behaviour that also runs in edit mode.
 */
using UnityEngine;
using System;

[System.Serializable]
public class IVector2
{
	public int x;
	public int y;

	public IVector2( int x, int y )
	{
		this.x = x;
		this.y = y;
	}

	public IVector2()
	{
		this.x = 0;
		this.y = 0;
	}

	// zero vector IVector2(0,0)
	static public IVector2 zero
	{
		// A new instance on every read, so changing it affects no other caller.
		get{ return new IVector2( 0, 0 ); }
	}
	
	public IVector2 Clone(){ return new IVector2( this.x, this.y ); }

	/// <summary>
	/// Compares fields; a null argument throws, and == still compares references.
	/// </summary>
	public bool Equals(IVector2 iv){ return (this.x == iv.x && this.y == iv.y); }

	static public string operator + (string s, IVector2 v){
    
        // "pos " + v yields text like pos (3,4).
        return s + "(" + v.x + "," + v.y + ")";
    }



}






[ExecuteInEditMode]
public class PlaceholderBehaviour: MonoBehaviour
{
	
}
