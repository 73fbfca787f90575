namespace HDModel
{
	// Float holder behind DataManager's secured fields.
	public class SecValueFloat
	{
		public float Value { get; set; }
	}
}
