namespace EVVONEX
{
	/// <summary>
	/// A plain class with one shared instance, made on first use.
	/// </summary>
	public class BF_Singleton<T> where T : class, new()
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new T();
				}

				return _instance;
			}
		}
	}
}
