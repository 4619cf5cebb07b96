using System;

namespace _3DTicTacToe.Core {
	static class VersionInfo {
		public const string VersionString = "2.1.0";

		/// <summary>
		/// Parses VersionString on every read, so each call returns a new Version instance.
		/// </summary>
		public static Version Version { get { return new Version(VersionString); } }
	}
}
