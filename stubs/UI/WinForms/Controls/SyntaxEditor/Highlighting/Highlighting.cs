// Stand-in for the editor host: highlighting styles and the registry that holds them.
namespace QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Highlighting {
	using System.Collections.Generic;
	using System.Drawing;
	using QuaneniaSoftware.Text;
	using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Highlighting.Implementation;

	/// <summary>How text of a classification type looks.</summary>
	public interface IHighlightingStyle {
		Color? Foreground { get; }
	}

	/// <summary>Classification types and their styles.</summary>
	public interface IHighlightingStyleRegistry {
		/// <summary>The registered type with the key, or null.</summary>
		IClassificationType GetClassificationType(string key);
		void Register(IClassificationType classificationType, IHighlightingStyle style);
		/// <summary>The style of a registered type, or null.</summary>
		IHighlightingStyle this[IClassificationType classificationType] { get; }
		IEnumerable<IClassificationType> ClassificationTypes { get; }
	}

	/// <summary>Holds the registry shared by every view.</summary>
	public static class AmbientHighlightingStyleRegistry {
		public static IHighlightingStyleRegistry Instance { get; } = new HighlightingStyleRegistry();
	}
}

namespace QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Highlighting.Implementation {
	using System.Collections.Generic;
	using System.Drawing;
	using QuaneniaSoftware.Text;

	/// <summary>A style with a foreground colour.</summary>
	public class HighlightingStyle : IHighlightingStyle {
		public HighlightingStyle(Color foreground) {
			Foreground = foreground;
		}
		public Color? Foreground { get; }
	}

	/// <summary>A registry of classification types, in registration order, and their styles.</summary>
	public class HighlightingStyleRegistry : IHighlightingStyleRegistry {
		private readonly List<IClassificationType> classificationTypes = new List<IClassificationType>();
		private readonly Dictionary<IClassificationType, IHighlightingStyle> styles = new Dictionary<IClassificationType, IHighlightingStyle>();

		public IClassificationType GetClassificationType(string key) {
			return classificationTypes.Find(type => type.Key == key);
		}

		/// <summary>Registers a type and its style, replacing a type of the same key.</summary>
		public void Register(IClassificationType classificationType, IHighlightingStyle style) {
			IClassificationType existing = GetClassificationType(classificationType.Key);
			if (existing != null) {
				styles.Remove(existing);
				classificationTypes[classificationTypes.IndexOf(existing)] = classificationType;
			}
			else
				classificationTypes.Add(classificationType);
			styles[classificationType] = style;
		}

		public IHighlightingStyle this[IClassificationType classificationType] {
			get { return ((classificationType != null) && styles.TryGetValue(classificationType, out IHighlightingStyle style)) ? style : null; }
		}

		public IEnumerable<IClassificationType> ClassificationTypes { get { return classificationTypes.AsReadOnly(); } }
	}
}
