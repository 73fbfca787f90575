namespace HDModel
{
	// Int holder behind DataManager's secured fields; the constructor's argument is not the value.
	public class SecValueInt32
	{
		public SecValueInt32(float f)
		{
		}

		public int Value { get; set; }
	}
}
