namespace QuaneniaSoftware.Text.Languages.Xml.Implementation {
	using System.Collections.Generic;
	using System.Xml.Schema;
	using QuaneniaSoftware.Text.Languages.Xml.Ast.Implementation;
	using QuaneniaSoftware.Text.Parsing;

	/// <summary>
	/// Represents the XML context at an offset.
	/// </summary>
	internal class XmlContext : IXmlContext {
		public XmlContextType Type { get; set; }
		public TextSnapshotRange? InitializationSnapshotRange { get; set; }
		public IXmlElementContext TargetElement { get; set; }
		public IXmlAttributeContext TargetAttribute { get; set; }
		public IList<IXmlElementContext> ElementHierarchy { get; } = new List<IXmlElementContext>();
	}

	/// <summary>
	/// Represents an element of an <see cref="XmlContext"/>.
	/// </summary>
	internal class XmlElementContext : IXmlElementContext {
		public XmlElementContext(ITextSnapshot snapshot, Element element) {
			NamespacePrefix = GetPrefix(element.Name);
			Name = GetLocalName(element.Name);
			Namespace = LookupNamespace(element, NamespacePrefix);
			StartTagNameSnapshotRange = new TextSnapshotRange(snapshot, element.StartOffset.Value + 1, element.StartOffset.Value + 1 + element.Name.Length);
			if (element.EndTag != null)
				EndTagSnapshotRange = new TextSnapshotRange(snapshot, element.EndTag.StartOffset.Value, element.EndTag.EndOffset.Value);
		}

		public string Name { get; }
		public string Namespace { get; }
		public string NamespacePrefix { get; }
		public XmlSchemaElement SchemaElement { get { return null; } }
		public TextSnapshotRange? EndTagSnapshotRange { get; }
		public TextSnapshotRange StartTagNameSnapshotRange { get; }

		/// <summary>Returns the prefix of a name, or null when it has none.</summary>
		internal static string GetPrefix(string name) {
			int index = name.IndexOf(':');
			return (index >= 0) ? name.Substring(0, index) : null;
		}

		/// <summary>Returns a name without its prefix.</summary>
		internal static string GetLocalName(string name) {
			return name.Substring(name.IndexOf(':') + 1);
		}

		/// <summary>Returns the namespace declared for a prefix (null for the default one) on a node or its ancestors.</summary>
		internal static string LookupNamespace(IAstNode node, string prefix) {
			string attributeName = (prefix == null) ? "xmlns" : "xmlns:" + prefix;
			for (; node != null; node = node.Parent) {
				Element element = node as Element;
				if (element != null) {
					foreach (ElementAttribute attribute in element.Attributes) {
						if (attribute.Name == attributeName)
							return attribute.Value;
					}
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Represents an attribute of an <see cref="XmlContext"/>.
	/// </summary>
	internal class XmlAttributeContext : IXmlAttributeContext {
		public XmlAttributeContext(ElementAttribute attribute) {
			NamespacePrefix = XmlElementContext.GetPrefix(attribute.Name);
			Name = XmlElementContext.GetLocalName(attribute.Name);
			if (NamespacePrefix != null)
				Namespace = XmlElementContext.LookupNamespace(attribute.Parent, NamespacePrefix);
		}

		public string Name { get; }
		public string Namespace { get; }
		public string NamespacePrefix { get; }
		public XmlSchemaAttribute SchemaAttribute { get { return null; } }
	}
}
