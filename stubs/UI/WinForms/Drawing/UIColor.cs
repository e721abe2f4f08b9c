// Stand-in for the editor host: a colour for the user interface.
namespace QuaneniaSoftware.UI.WinForms.Drawing {
	using System.Drawing;

	/// <summary>A colour.</summary>
	public struct UIColor {
		private readonly Color color;

		public UIColor(Color color) {
			this.color = color;
		}

		public static implicit operator UIColor(Color color) {
			return new UIColor(color);
		}

		/// <summary>The colour as <c>#RRGGBB</c>.</summary>
		public string ToWebColor() {
			return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
		}
	}
}
