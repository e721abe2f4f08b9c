namespace QuaneniaSoftware.Text.Languages.Xml {
	using QuaneniaSoftware.Text;

	/// <summary>Provides the XML <see cref="IClassificationType"/> instances.</summary>
	public interface IXmlClassificationTypeProvider {
		/// <summary>Gets the classification type of entities.</summary>
		IClassificationType XmlEntity { get; }
		/// <summary>Gets the classification type of delimiters.</summary>
		IClassificationType XmlDelimiter { get; }
		/// <summary>Gets the classification type of names.</summary>
		IClassificationType XmlName { get; }
		/// <summary>Gets the classification type of attributes.</summary>
		IClassificationType XmlAttribute { get; }
		/// <summary>Gets the classification type of attribute values.</summary>
		IClassificationType XmlAttributeValue { get; }
		/// <summary>Gets the classification type of comments.</summary>
		IClassificationType XmlComment { get; }
		/// <summary>Gets the classification type of processing instructions.</summary>
		IClassificationType XmlProcessingInstruction { get; }
		/// <summary>Gets the classification type of XML declarations.</summary>
		IClassificationType XmlDeclaration { get; }
		/// <summary>Gets the classification type of CDATA sections.</summary>
		IClassificationType XmlCDataSection { get; }
	}
}
