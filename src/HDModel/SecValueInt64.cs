namespace HDModel
{
	// Long holder behind DataManager's secured gold fields; the constructor's argument is not the value.
	public class SecValueInt64
	{
		public SecValueInt64(float f)
		{
		}

		public long Value { get; set; }
	}
}
