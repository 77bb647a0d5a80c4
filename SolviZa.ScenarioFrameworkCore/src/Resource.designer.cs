namespace SolviZa.ScenarioFrameworkCore
{
	public class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public class String
		{
			public static int ApplicationName = 2130837505;
			public static int Hello = 2130837504;

			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
		}
	}
}
