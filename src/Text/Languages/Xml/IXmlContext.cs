namespace QuaneniaSoftware.Text.Languages.Xml {
	using System.Collections.Generic;
	using System.Xml.Schema;
	using QuaneniaSoftware.Text;

	/// <summary>Specifies what an offset in an XML document is on.</summary>
	public enum XmlContextType {
		/// <summary>Neither a tag name nor an attribute name.</summary>
		None,
		/// <summary>A start or end tag name.</summary>
		TagName,
		/// <summary>An attribute name.</summary>
		AttributeName
	}

	/// <summary>Represents the XML context at an offset.</summary>
	public interface IXmlContext {
		/// <summary>Gets what the offset is on.</summary>
		XmlContextType Type { get; }

		/// <summary>Gets the range of the token at the offset.</summary>
		TextSnapshotRange? InitializationSnapshotRange { get; }

		/// <summary>Gets the element whose start or end tag holds the offset.</summary>
		IXmlElementContext TargetElement { get; }

		/// <summary>Gets the attribute whose name holds the offset.</summary>
		IXmlAttributeContext TargetAttribute { get; }

		/// <summary>Gets the elements around the offset, outermost first.</summary>
		IList<IXmlElementContext> ElementHierarchy { get; }
	}

	/// <summary>Represents an element in an <see cref="IXmlContext"/>.</summary>
	public interface IXmlElementContext {
		/// <summary>Gets the local name.</summary>
		string Name { get; }

		/// <summary>Gets the namespace URI.</summary>
		string Namespace { get; }

		/// <summary>Gets the namespace prefix.</summary>
		string NamespacePrefix { get; }

		/// <summary>Gets the schema element; null where no schema is looked up.</summary>
		XmlSchemaElement SchemaElement { get; }

		/// <summary>Gets the range of the whole end tag, if there is one.</summary>
		TextSnapshotRange? EndTagSnapshotRange { get; }

		/// <summary>Gets the range of the name after the start tag's <c>&lt;</c>.</summary>
		TextSnapshotRange StartTagNameSnapshotRange { get; }
	}

	/// <summary>Represents an attribute in an <see cref="IXmlContext"/>.</summary>
	public interface IXmlAttributeContext {
		/// <summary>Gets the local name.</summary>
		string Name { get; }

		/// <summary>Gets the namespace URI.</summary>
		string Namespace { get; }

		/// <summary>Gets the namespace prefix.</summary>
		string NamespacePrefix { get; }

		/// <summary>Gets the schema attribute; null where no schema is looked up.</summary>
		XmlSchemaAttribute SchemaAttribute { get; }
	}
}
