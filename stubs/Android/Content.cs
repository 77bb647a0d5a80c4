// Stand-in for Android.Content, Android.Content.PM and Android.Content.Res (Mono.Android):
// the context with its assets (the Content folder beside the program) and its package
// manager (the app's AndroidManifest.xml beside the program).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
	public class Context
	{
		static readonly XNamespace AndroidXml = "http://schemas.android.com/apk/res/android";

		public Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager(AppContext.BaseDirectory);
		public virtual Context ApplicationContext { get { return this; } }
		public Android.Content.PM.PackageManager PackageManager { get { return new Android.Content.PM.PackageManager(ReadManifest()); } }
		public string PackageName { get { return (string)ReadManifest().Root.Attribute("package"); } }

		static XDocument ReadManifest()
		{
			return XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
		}

		internal static string ReadAndroidAttribute(XDocument manifest, string name)
		{
			return (string)manifest.Root.Attribute(AndroidXml + name);
		}
	}

	public class Intent
	{
		public const string ActionView = "android.intent.action.VIEW";

		public readonly string Action;
		public readonly Android.Net.Uri Data;

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}
	}

	public enum DialogButtonType
	{
		Positive = -1,
		Negative = -2,
	}

	public class DialogClickEventArgs : EventArgs
	{
		public readonly int Which;

		public DialogClickEventArgs(int which)
		{
			Which = which;
		}
	}
}

namespace Android.Content.PM
{
	public enum LaunchMode { Multiple, SingleTop, SingleTask, SingleInstance }

	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }

	[Flags]
	public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80 }

	public class PackageInfo
	{
		public string PackageName;
		public string VersionName;
	}

	public class PackageManager
	{
		readonly XDocument Manifest;

		internal PackageManager(XDocument manifest_)
		{
			Manifest = manifest_;
		}

		public PackageInfo GetPackageInfo(string packageName, int flags)
		{
			if (packageName != (string)Manifest.Root.Attribute("package"))
				throw new InvalidOperationException("Package not found: " + packageName);
			PackageInfo info = new PackageInfo();
			info.PackageName = packageName;
			info.VersionName = Context.ReadAndroidAttribute(Manifest, "versionName");
			return info;
		}
	}
}

namespace Android.Content.Res
{
	/// <summary>
	/// The app's assets: paths are relative to the folder that holds Content.
	/// </summary>
	public class AssetManager
	{
		readonly string Root;

		public AssetManager(string root_)
		{
			Root = root_;
		}

		/// <summary>
		/// Names of the files and folders in an asset folder; none for a missing folder.
		/// </summary>
		public string[] List(string path)
		{
			string folder = Path.Combine(Root, path);
			if (!Directory.Exists(folder))
				return new string[0];
			return Directory.EnumerateFileSystemEntries(folder).Select(Path.GetFileName).ToArray();
		}

		public AssetFileDescriptor OpenFd(string fileName)
		{
			string file = Path.Combine(Root, fileName);
			if (!File.Exists(file))
				throw new FileNotFoundException(fileName);
			return new AssetFileDescriptor(new Java.IO.FileDescriptor(file), 0, new FileInfo(file).Length);
		}
	}

	public class AssetFileDescriptor
	{
		public readonly Java.IO.FileDescriptor FileDescriptor;
		public readonly long StartOffset;
		public readonly long Length;

		public AssetFileDescriptor(Java.IO.FileDescriptor fileDescriptor_, long startOffset_, long length_)
		{
			FileDescriptor = fileDescriptor_;
			StartOffset = startOffset_;
			Length = length_;
		}

		/// <summary>
		/// The descriptor only names its file here, so there is nothing held open to close.
		/// </summary>
		public void Close()
		{
		}
	}
}

namespace Java.IO
{
	/// <summary>
	/// Stands for an open file; here it names the file.
	/// </summary>
	public class FileDescriptor
	{
		public readonly string Path;

		public FileDescriptor(string path_)
		{
			Path = path_;
		}
	}
}
