// Stand-in for the editor host: outlining (folds) that a language gives the editor.
namespace QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Outlining {
	using System.Collections.Generic;
	using QuaneniaSoftware.Text;
	using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Outlining.Implementation;

	/// <summary>When the editor asks the outliner again.</summary>
	public enum AutomaticOutliningUpdateTrigger { None, TextChanged, ParseDataChanged }

	/// <summary>The folds of a snapshot.</summary>
	public interface IOutliningSource {
		ITextSnapshot Snapshot { get; }
		IList<(TextRange Range, OutliningNodeDefinition Definition)> Nodes { get; }
	}

	/// <summary>A language service that gives the folds of a snapshot.</summary>
	public interface IOutliner {
		IOutliningSource GetOutliningSource(ITextSnapshot snapshot);
		AutomaticOutliningUpdateTrigger UpdateTrigger { get; }
	}
}

namespace QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Outlining.Implementation {
	using System.Collections.Generic;
	using QuaneniaSoftware.Text;

	/// <summary>The kind of a fold.</summary>
	public class OutliningNodeDefinition {
		public OutliningNodeDefinition() { }
		public bool IsImplementation { get; set; }
	}

	/// <summary>A base for outlining sources that keep a list of ranges.</summary>
	public abstract class RangeOutliningSourceBase : IOutliningSource {
		private readonly List<(TextRange Range, OutliningNodeDefinition Definition)> nodes = new List<(TextRange Range, OutliningNodeDefinition Definition)>();

		protected RangeOutliningSourceBase(ITextSnapshot snapshot) {
			Snapshot = snapshot;
		}

		public ITextSnapshot Snapshot { get; private set; }
		public IList<(TextRange Range, OutliningNodeDefinition Definition)> Nodes { get { return nodes.AsReadOnly(); } }

		protected void AddNode(TextRange range, OutliningNodeDefinition definition) {
			nodes.Add((range, definition));
		}

		/// <summary>Moves every node, and the snapshot, to another snapshot.</summary>
		public void TranslateTo(ITextSnapshot snapshot) {
			for (int i = 0; i < nodes.Count; i++)
				nodes[i] = (new TextSnapshotRange(Snapshot, nodes[i].Range).TranslateTo(snapshot, TextRangeTrackingModes.Default).TextRange, nodes[i].Definition);
			Snapshot = snapshot;
		}
	}
}
