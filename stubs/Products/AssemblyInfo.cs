// Stand-in for the editor host: product information; it checks no licence and makes none.
namespace QuaneniaSoftware.Products {

	/// <summary>The license type of an assembly.</summary>
	public enum AssemblyLicenseType { Commercial }

	/// <summary>The platform of an assembly.</summary>
	public enum AssemblyPlatform { WinForms }

	/// <summary>The base of an assembly's product information.</summary>
	public abstract class AssemblyInfo {
		protected AssemblyInfo() { }
		public abstract AssemblyLicenseType LicenseType { get; }
		public abstract AssemblyPlatform Platform { get; }
		public abstract string ProductCode { get; }
		public abstract int ProductId { get; }
	}
}
