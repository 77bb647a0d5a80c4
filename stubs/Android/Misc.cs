// Stand-in for small parts of Mono.Android: Android.Net.Uri, Android.OS.Bundle,
// Android.Runtime.ResourceIdManager and Android.Views.View.
namespace Android.Net
{
	public class Uri
	{
		readonly string Text;

		Uri(string text_)
		{
			Text = text_;
		}

		public static Uri Parse(string uriString)
		{
			return new Uri(uriString);
		}

		public override string ToString()
		{
			return Text;
		}
	}
}

namespace Android.OS
{
	public class Bundle
	{
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		/// <summary>
		/// Resource ids are fixed here, so there is nothing to update.
		/// </summary>
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.Views
{
	public class View
	{
		public static implicit operator View(Microsoft.Xna.Framework.GameWindow window)
		{
			return new Microsoft.Xna.Framework.AndroidGameWindow(window);
		}
	}
}
