namespace QuaneniaSoftware.Text.Languages.Xml {
	using System.Xml.Schema;

	/// <summary>Represents an object that resolves XML schemas.</summary>
	public interface IXmlSchemaResolver {
		/// <summary>Returns the documentation of a schema component.</summary>
		/// <param name="component">The <see cref="XmlSchemaAnnotated"/> component.</param>
		/// <returns>The documentation text, or <see langword="null"/>.</returns>
		string GetDocumentation(XmlSchemaAnnotated component);
	}

	/// <summary>Represents an object that validates XML documents.</summary>
	public interface IXmlValidator {
	}
}
