using QuaneniaSoftware.Products;

namespace QuaneniaSoftware.Products.SyntaxEditor.Addons.Xml {
	/// <summary>
	/// Provides assembly information.
	/// </summary>
	public sealed class AssemblyInfo : QuaneniaSoftware.Products.AssemblyInfo {
		
		/// <summary>
		/// Created lazily on first access to Instance. There is no lock, so two threads reading it
		/// at the same time could each create an instance.
		/// </summary>
		static AssemblyInfo instance;

		//
		// constructors
		//

		/// <summary>
		/// Initializes a new instance of the <see cref="AssemblyInfo"/> class.
		/// </summary>
		AssemblyInfo() : base() { }

		//
		// static properties
		//

		/// <summary>
		/// Returns the singleton instance.
		/// </summary>
		public static AssemblyInfo Instance {
			// Every caller gets the same instance after the first access, apart from the
			// unsynchronized race noted above.
			get {
				if (instance == null)
					instance = new AssemblyInfo();
				return instance;
			}
		}
		
		//
		// properties (overridden)
		//

		/// <summary>Returns the assembly license type.</summary>
		public override AssemblyLicenseType LicenseType {
			// Fixed value; it does not change at runtime.
			get { return AssemblyLicenseType.Commercial; }
		}

		/// <summary>Returns the assembly platform.</summary>
		public override AssemblyPlatform Platform {
			get { return AssemblyPlatform.WinForms; }
		}

		/// <summary>Returns the assembly product code.</summary>
		public sealed override string ProductCode {
			// Returned unchanged; sealed, so derived classes cannot override it.
			get { return "XmpWf"; }
		}

		/// <summary>Returns the assembly product ID.</summary>
		public sealed override int ProductId {
			// Sealed fixed identifier reported alongside ProductCode.
			get { return 4096; }
		}
	}
}
