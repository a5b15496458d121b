/// <summary>
/// A board location in cells; +Y is up, so gravity runs to lower Y.
/// </summary>
public struct Point
{
	public readonly int X;
	public readonly int Y;

	public Point(int x, int y)
	{
		X = x;
		Y = y;
	}

	public static Point operator +(Point a, Point b)
	{
		return new Point(a.X + b.X, a.Y + b.Y);
	}

	public static bool operator ==(Point a, Point b)
	{
		return a.X == b.X && a.Y == b.Y;
	}

	public static bool operator !=(Point a, Point b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return obj is Point && this == (Point)obj;
	}

	public override int GetHashCode()
	{
		return X * 397 ^ Y;
	}
}
