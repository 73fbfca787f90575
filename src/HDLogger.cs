/// <summary>
/// Records play events under the names LogStringHelper gives, one line each in LogManager's buffer.
/// </summary>
public class HDLogger
{
	private static HDLogger pInstance = null;
	public static HDLogger Instance
	{
		get
		{
			if (pInstance == null)
				pInstance = new HDLogger();
			return pInstance;
		}
	}

	public void Event(LogEventCategory category, LogEventItem item, string label, int value = 0)
	{
		LogManager.GetInstance().LogAdd(LogStringHelper.Get(category) + "/" + LogStringHelper.Get(item) + "/" + label + "/" + value + "\n");
	}

	public void Value(LogValues key, int value)
	{
		LogManager.GetInstance().LogAdd(LogStringHelper.GetApi(key) + "/" + LogStringHelper.Get(key) + "=" + value + "\n");
	}
}
