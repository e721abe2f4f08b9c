using System;
using System.Xml.Schema;
using System.Linq;
using System.Text;
using QuaneniaSoftware.Products.SyntaxEditor.Addons.Xml;
using QuaneniaSoftware.Text.Languages.Xml;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Highlighting;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using QuaneniaSoftware.Text.Languages.Xml.Implementation;

namespace QuaneniaSoftware.Internal {

	/// <summary>
	/// Provides an Xml content provider for a <see cref="XmlSchemaAttribute"/>.
	/// </summary>
	internal class SchemaAttributeContentProvider : HtmlContentProviderBase {

		/// <summary>
		/// Never null once constructed; the constructor rejects a null attribute.
		/// </summary>
		private XmlSchemaAttribute attribute;

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaAttributeContentProvider"/> class.
		/// </summary>
		public SchemaAttributeContentProvider(IHighlightingStyleRegistry highlightingStyleRegistry, IXmlSchemaResolver xmlSchemaResolver, XmlSchemaAttribute attribute) : base(highlightingStyleRegistry, xmlSchemaResolver) {
			// Checked here so GetHtmlSnippet can read the qualified name without a null test.
			if (attribute == null)
				throw new ArgumentNullException("attribute");

			this.attribute = attribute;
		}

		/// <summary>
		/// Returns the Html content snippet.
		/// </summary>
		/// <returns>The Html content snippet.</returns>
		public override string GetHtmlSnippet() {
			// Setup info
			StringBuilder sb = new StringBuilder();

			// Decorate text
			sb.Append("<font color=\"" + HtmlContentProvider.GetKeywordForegroundColor(this.GetStyleRegistry()).ToWebColor() +"\">" + SR.GetString(SRName.IntelliPromptPopupContentAttribute) + "</font> "+HtmlContentProvider.Escape(this.attribute.QualifiedName.Name)+";");
			
			// Decorate namespace, if any
			if (!string.IsNullOrEmpty(this.attribute.QualifiedName.Namespace))
				// Document namespace
				sb.Append("<br><font color=\"" + HtmlContentProvider.GetNeutralForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">")
					.Append(SR.GetString(SRName.IntelliPromptPopupContentNamespace)).Append("</font>: ")
					.Append(HtmlContentProvider.Escape(this.attribute.QualifiedName.Namespace)).Append("</font>");

			// Document
			this.AppendDocumentation(sb, this.attribute);

			// Done
			return sb.ToString();
		}
	}

	/// <summary>
	/// Provides an Xml content provider for a <see cref="XmlSchemaElement"/>.
	/// </summary>
	internal class SchemaElementContentProvider : HtmlContentProviderBase {

		/// <summary>
		/// Never null once constructed; the constructor rejects a null element.
		/// </summary>
		private XmlSchemaElement element;

		/// <summary>
		/// Initializes a new instance of the <see cref="SchemaElementContentProvider"/> class.
		/// </summary>
		public SchemaElementContentProvider(IHighlightingStyleRegistry highlightingStyleRegistry, IXmlSchemaResolver xmlSchemaResolver, XmlSchemaElement element) : base(highlightingStyleRegistry, xmlSchemaResolver) {
			// Checked here so GetHtmlSnippet can read the qualified name without a null test.
			if (element == null)
				throw new ArgumentNullException("element");

			this.element = element;
		}

		/// <summary>
		/// Returns the Html content snippet.
		/// </summary>
		/// <returns>The Html content snippet.</returns>
		public override string GetHtmlSnippet() {
			// Setup info
			StringBuilder sb = new StringBuilder();

			// Decorate text
			sb.Append("<font color=\"" + HtmlContentProvider.GetKeywordForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">" + SR.GetString(SRName.IntelliPromptPopupContentElement) + "</font> " + HtmlContentProvider.Escape(this.element.QualifiedName.Name) + ";");

			// Decorate namespace, if any
			if (!string.IsNullOrEmpty(this.element.QualifiedName.Namespace))
				// Document schema type
				sb.Append("<br><font color=\"" + HtmlContentProvider.GetNeutralForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">")
					.Append(SR.GetString(SRName.IntelliPromptPopupContentNamespace)).Append("</font>: ")
					.Append(HtmlContentProvider.Escape(this.element.QualifiedName.Namespace)).Append("</font>");

			// Documentation comes from the schema element itself, so only schema-backed elements
			// get a description.
			this.AppendDocumentation(sb, this.element);

			// Done
			return sb.ToString();
		}
	}

	/// <summary>
	/// Provides an Xml content provider for an <see cref="XmlSchemaEnumerationFacet"/>.
	/// </summary>
	internal class FacetContentProvider : HtmlContentProviderBase {

		/// <summary>
		/// Never null once constructed; the constructor rejects a null facet.
		/// </summary>
		private XmlSchemaEnumerationFacet facet;

		/// <summary>
		/// Initializes a new instance of the <see cref="FacetContentProvider"/> class.
		/// </summary>
		public FacetContentProvider(IHighlightingStyleRegistry highlightingStyleRegistry, IXmlSchemaResolver xmlSchemaResolver, XmlSchemaEnumerationFacet facet) : base(highlightingStyleRegistry, xmlSchemaResolver) {
			// Checked here so GetHtmlSnippet can read the facet value without a null test.
			if (facet == null)
				throw new ArgumentNullException("facet");

			this.facet = facet;
		}

		/// <summary>
		/// Returns the Html content snippet.
		/// </summary>
		/// <returns>The Html content snippet.</returns>
		public override string GetHtmlSnippet() {
			// Decorate text
			StringBuilder sb = new StringBuilder();
			// The allowed value is escaped because enumeration values may hold characters such as
			// '<' or '&'.
			sb.Append("<font color=\"" + HtmlContentProvider.GetKeywordForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">" + SR.GetString(SRName.IntelliPromptPopupContentFacet) + "</font> " + HtmlContentProvider.Escape(this.facet.Value) + ";");

			// Document
			this.AppendDocumentation(sb, this.facet);

			// The snippet always has at least the header line, so GetContent never treats it as
			// empty.
			return sb.ToString();
		}
	}
}
