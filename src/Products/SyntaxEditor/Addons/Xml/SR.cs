using System.Resources;

namespace QuaneniaSoftware.Products.SyntaxEditor.Addons.Xml {
	/// <summary>
	/// Provides the resource strings of the SyntaxEditorXmlAddOn assembly.
	/// </summary>
	internal static class SR {

		/// <summary>
		/// Reads the strings embedded from SR.resx.
		/// </summary>
		private static readonly ResourceManager resourceManager = new ResourceManager(typeof(SR).FullName, typeof(SR).Assembly);

		/// <summary>
		/// Returns the resource string with the specified name.
		/// </summary>
		/// <param name="name">The <see cref="SRName"/> of the string.</param>
		/// <returns>The resource string.</returns>
		public static string GetString(SRName name) {
			return resourceManager.GetString(name.ToString());
		}
	}
}
