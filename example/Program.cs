// The host: plays Unity's part for the game (filled in by the start issue).
public static class Program
{
	public static void Main(string[] args)
	{
	}
}
