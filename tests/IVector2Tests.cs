/*
 * Checks that IVector2 copies, compares by value and joins a string as "(x,y)".
 */
using Xunit;

public class IVector2Tests
{
	[Fact]
	public void ClonesComparesAndJoinsAString()
	{
		IVector2 v = new IVector2( 2, 3 );
		IVector2 copy = v.Clone();
		Assert.NotSame( v, copy );
		Assert.True( copy.Equals( v ) );
		Assert.False( v.Equals( IVector2.zero ) );

		// Changing a value read from zero must not change later reads of zero.
		IVector2 zero = IVector2.zero;
		zero.x = 5;
		Assert.Equal( 0, IVector2.zero.x );

		Assert.Equal( "pos(2,3)", "pos" + v );
	}
}
