namespace bounce2
{
	/// <summary>
	/// A 2D point or velocity in pixels.
	/// </summary>
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}
		public static Vector2 operator *(float f, Vector2 v)
		{
			return new Vector2(f * v.x, f * v.y);
		}
	}
}
