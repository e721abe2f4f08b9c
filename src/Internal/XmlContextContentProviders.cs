using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using QuaneniaSoftware.Products.SyntaxEditor.Addons.Xml;
using QuaneniaSoftware.Text.Languages.Xml;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Highlighting;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using QuaneniaSoftware.Text.Languages.Xml.Implementation;

namespace QuaneniaSoftware.Internal {
	/// <summary>
	/// Provides an Xml content provider for the target attribute of an <see cref="IXmlContext"/>.
	/// </summary>
	internal class AttributeContentProvider : HtmlContentProviderBase {

		/// <summary>
		/// Read on every snippet build; TargetAttribute and TargetElement are both null-checked
		/// before use.
		/// </summary>
		private IXmlContext context;

		/// <summary>
		/// Initializes a new instance of the <see cref="AttributeContentProvider"/> class.
		/// </summary>
		/// <param name="highlightingStyleRegistry">An IHighlightingStyleRegistry instance providing color information.</param>
		/// <param name="context">The <see cref="IXmlContext"/> whose target attribute is described.</param>
		public AttributeContentProvider(IHighlightingStyleRegistry highlightingStyleRegistry, IXmlContext context) : base(highlightingStyleRegistry, null) {
			this.context = context;
		}

		/// <summary>
		/// Returns the Html content snippet.
		/// </summary>
		/// <returns>The Html content snippet.</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation.HtmlContentProvider.Escape(System.String)")]
		public override string GetHtmlSnippet() {
			// Anything?
			if (this.context.TargetAttribute == null)
				return null;

			// Setup info
			StringBuilder sb = new StringBuilder();

			// Document attribute
			sb.Append("<font color=\"" + HtmlContentProvider.GetKeywordForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">" + SR.GetString(SRName.IntelliPromptPopupContentAttribute) + "</font> "+HtmlContentProvider.Escape(this.context.TargetAttribute.Name)+";");

			// Decorate namespace, if any
			if (!string.IsNullOrEmpty(this.context.TargetAttribute.Namespace)) {
				// Document namespace
				if (!string.IsNullOrEmpty(this.context.TargetAttribute.NamespacePrefix))
					sb.Append("<br><font color=\"" + HtmlContentProvider.GetNeutralForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">")
						.Append(SR.GetString(SRName.IntelliPromptPopupContentNamespace)).Append("</font> ")
						.Append(HtmlContentProvider.Escape(this.context.TargetAttribute.NamespacePrefix)).Append(" = \"")
						.Append(HtmlContentProvider.Escape(this.context.TargetAttribute.Namespace)).Append("\"");
				else
					sb.Append("<br><font color=\"" + HtmlContentProvider.GetNeutralForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">")
					.Append(SR.GetString(SRName.IntelliPromptPopupContentNamespace)).Append("</font>: ")
					.Append(HtmlContentProvider.Escape(this.context.TargetAttribute.Namespace)).Append("</font>");
			}
			else if ((this.context.TargetElement != null) && (!string.IsNullOrEmpty(this.context.TargetElement.Namespace))) {
				// Document namespace of the parent element
				sb.Append("<br><font color=\"" + HtmlContentProvider.GetNeutralForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">")
					.Append(SR.GetString(SRName.IntelliPromptPopupContentNamespace)).Append("</font>: ")
					.Append(HtmlContentProvider.Escape(this.context.TargetElement.Namespace)).Append("</font>");
			}

			// Document
			if (this.context.TargetAttribute.SchemaAttribute != null)
				this.AppendDocumentation(sb, this.context.TargetAttribute.SchemaAttribute);

			// Parent element
			if (this.context.TargetElement != null) {
				// The parent element is shown as prefix:name, with the prefix in the neutral color
				// and the name in the Xml name color; with no prefix, only the name appears.
				sb.Append("<br><br><font>" + SR.GetString(SRName.IntelliPromptPopupContentParentElement) + "</font>: ")
					.Append(string.IsNullOrEmpty(this.context.TargetElement.NamespacePrefix) ? string.Empty :
						"<font color=\"" + HtmlContentProvider.GetNeutralForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">" + HtmlContentProvider.Escape(this.context.TargetElement.NamespacePrefix + ":") + "</font>")
					.Append("<font color=\"" + HtmlContentProviderBase.ResolveXmlNameColor(this.GetStyleRegistry()).ToWebColor() + "\">")
					.Append(HtmlContentProvider.Escape(this.context.TargetElement.Name)).Append("</font>");
			}

			// Done
			return sb.ToString();
		}
	}

	/// <summary>
	/// Provides an Xml content provider for an element (ancestor element hierarchy).
	/// </summary>
	internal class ElementHierarchyContentProvider : HtmlContentProviderBase {

		private IXmlContext context;

		/// <summary>
		/// Initializes a new instance of the <see cref="ElementHierarchyContentProvider"/> class.
		/// </summary>
		/// <param name="highlightingStyleRegistry">An IHighlightingStyleRegistry instance providing color information.</param>
		/// <param name="xmlSchemaResolver">An IXmlSchemaResolver instance for documentation lookup.</param>
		public ElementHierarchyContentProvider(IHighlightingStyleRegistry highlightingStyleRegistry, IXmlSchemaResolver xmlSchemaResolver) : base(highlightingStyleRegistry, xmlSchemaResolver) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ElementHierarchyContentProvider"/> class.
		/// </summary>
		/// <param name="highlightingStyleRegistry">An IHighlightingStyleRegistry instance providing color information.</param>
		/// <param name="context">The <see cref="IXmlContext"/> whose target element is described.</param>
		public ElementHierarchyContentProvider(IHighlightingStyleRegistry highlightingStyleRegistry, IXmlContext context) : base(highlightingStyleRegistry, null) {
			this.context = context;
		}

		/// <summary>
		/// Returns the Html content snippet.
		/// </summary>
		/// <returns>The Html content snippet.</returns>
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "QuaneniaSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation.HtmlContentProvider.Escape(System.String)")]
		public override string GetHtmlSnippet() {
			// Setup info
			StringBuilder sb = null;

			// Anything?
			if (this.context.TargetElement == null)
				return null;
			else
				sb = new StringBuilder();

			// Target element
			sb.Append("<font color=\"" + HtmlContentProvider.GetKeywordForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">" + SR.GetString(SRName.IntelliPromptPopupContentElement) + "</font> ")
				.Append(HtmlContentProvider.Escape(this.context.TargetElement.Name)).Append(";");
			// The namespace line appears only when the element has a namespace; a prefixed element
			// shows the form prefix = "uri".
			if (!string.IsNullOrEmpty(this.context.TargetElement.Namespace)) {
				// Without a prefix, the namespace is shown alone after a colon, the same form the
				// attribute and schema providers use.
				if (!string.IsNullOrEmpty(this.context.TargetElement.NamespacePrefix))
					sb.Append("<br><font color=\"" + HtmlContentProvider.GetNeutralForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">")
						.Append(SR.GetString(SRName.IntelliPromptPopupContentNamespace)).Append("</font> ")
						.Append(HtmlContentProvider.Escape(this.context.TargetElement.NamespacePrefix)).Append(" = \"")
						.Append(HtmlContentProvider.Escape(this.context.TargetElement.Namespace)).Append("\"");
				else
					sb.Append("<br><font color=\"" + HtmlContentProvider.GetNeutralForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">")
						.Append(SR.GetString(SRName.IntelliPromptPopupContentNamespace)).Append("</font>: ")
						.Append(HtmlContentProvider.Escape(this.context.TargetElement.Namespace)).Append("</font>");
			}

			// Document target element
			if (this.context.TargetElement.SchemaElement != null)
				this.AppendDocumentation(sb, this.context.TargetElement.SchemaElement);

			// Decorate ancestor element hierarchy, if any
			if ((this.context.ElementHierarchy != null) && (this.context.ElementHierarchy.Count > 0)) {
				// The heading is followed by a line break so the chain begins on its own line.
				sb.Append("<br><br><font>" + SR.GetString(SRName.IntelliPromptPopupContentAncestorElementHierarchy) + "</font>:<br>");
				// Elements are written in list order, so the order of ElementHierarchy fixes the
				// order of the chain.
				for (int i = 0; i < this.context.ElementHierarchy.Count; ++i) {
					// Each entry is written as prefix:name; the prefix part is left out when it is
					// empty.
					IXmlElementContext elementContext = this.context.ElementHierarchy[i];
					sb.Append(string.IsNullOrEmpty(elementContext.NamespacePrefix) ? string.Empty :
							"<font color=\"" + HtmlContentProvider.GetNeutralForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">" + HtmlContentProvider.Escape(elementContext.NamespacePrefix + ":") + "</font>")
						.Append("<font color=\"" + HtmlContentProviderBase.ResolveXmlNameColor(this.GetStyleRegistry()).ToWebColor() + "\">")
						.Append(HtmlContentProvider.Escape(elementContext.Name)).Append("</font>");
					// A separator goes only between entries. With three entries, the output is a >
					// b > c, with no trailing separator.
					if (i < this.context.ElementHierarchy.Count - 1)
						sb.Append("<font color=\"" + HtmlContentProvider.GetNeutralForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\"> &gt; </font>");
				}
			}

			// Done
			return sb.ToString();
		}
	}

}
