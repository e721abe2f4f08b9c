using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Diagnostics.CodeAnalysis;
using QuaneniaSoftware.Products.SyntaxEditor.Addons.Xml;
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Languages.Xml;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Highlighting;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using QuaneniaSoftware.UI.WinForms.Drawing;
using QuaneniaSoftware.Text.Languages.Xml.Implementation;

namespace QuaneniaSoftware.Internal {
	/// <summary>
	/// Provides the base for an Xml content provider.
	/// </summary>
	internal abstract class HtmlContentProviderBase : IContentProvider {

		/// <summary>
		/// Stays null until SetBackgroundColor is called; GetContent passes it through unchanged,
		/// so a null hint reaches the rendered content as null.
		/// </summary>
		private Color? backgroundColorHint;
		private IHighlightingStyleRegistry highlightingStyleRegistry;
		private IXmlSchemaResolver xmlSchemaResolver;

		/// <summary>
		/// Returns the Html content snippet.
		/// </summary>
		/// <returns>The Html content snippet.</returns>
		public abstract string GetHtmlSnippet();

		/// <summary>
		/// Initializes a new instance of the <see cref="HtmlContentProviderBase"/> class.
		/// </summary>
		protected HtmlContentProviderBase(IHighlightingStyleRegistry highlightingStyleRegistry, IXmlSchemaResolver xmlSchemaResolver) {
			// The registry and resolver are stored as given, with no null check; every color
			// lookup and documentation lookup later reads them back through the getters.
			this.SetStyleRegistry(highlightingStyleRegistry);
			this.SetSchemaResolver(xmlSchemaResolver);
		}

		/// <summary>
		/// Gets the <see cref="UIColor"/> to be used for Xml names based on the specified <see cref="IHighlightingStyleRegistry"/>.
		/// </summary>
		/// <param name="highlightingStyleRegistry">The <see cref="IHighlightingStyleRegistry"/> instance to check for a registered <see cref="IHighlightingStyle"/> with a name corresponding to an Xml name.</param>
		/// <returns>The <see cref="UIColor"/> to be used for Xml names.</returns>
		public static UIColor ResolveXmlNameColor(IHighlightingStyleRegistry highlightingStyleRegistry) {
			// A new classification provider is built on each call, only to obtain the Xml name
			// classification type for the style lookup.
			XmlClassificationTypeProvider xmlClassificationTypeProvider = new XmlClassificationTypeProvider();
			// When the registry has no style for Xml names, the fallback is opaque dark red: alpha
			// 255, red 128, green and blue 0.
			return HtmlContentProvider.ResolveForegroundColor(highlightingStyleRegistry, xmlClassificationTypeProvider.XmlName, Color.FromArgb(255, 128, 0, 0));
		}

		/// <summary>
		/// Decorates the specified <see cref="StringBuilder"/> for an <see cref="XmlSchemaAnnotated"/> <paramref name="component"/>.
		/// </summary>
		/// <param name="sb">The <see cref="StringBuilder"/> to decorate.</param>
		/// <param name="component">The <see cref="XmlSchemaAnnotated"/> component.</param>
		protected void AppendDocumentation(StringBuilder sb, XmlSchemaAnnotated component) {
			// With no schema resolver, no documentation is appended and the snippet keeps only its
			// header lines.
			if (this.GetSchemaResolver() != null) {
				string documentation = this.GetSchemaResolver().GetDocumentation(component);
				// Null or empty documentation adds nothing, so the two line breaks and the comment
				// color never appear on their own.
				if (!string.IsNullOrEmpty(documentation)) {
					// Two breaks put a blank line between the header and the documentation, which
					// takes the theme's comment color.
					sb.Append("<br><br><font color=\"" + HtmlContentProvider.GetCommentForegroundColor(this.GetStyleRegistry()).ToWebColor() + "\">");
					// Documentation text is escaped so markup characters in the schema show as
					// text and not as formatting.
					sb.Append(HtmlContentProvider.Escape(documentation));
					sb.Append("</font>");
				}
			}
		}

		/// <summary>
		/// Returns an object that will serve as the custom content.
		/// </summary>
		/// <returns>An object that will serve as the custom content.</returns>
		public object GetContent() {
			// The snippet is built fresh on each call, so changes to the provider's state show up
			// the next time the content is requested.
			string htmlSnippet = this.GetHtmlSnippet();
			// A null or empty snippet yields null content, so providers can return null when the
			// cursor is over nothing they describe.
			if (!string.IsNullOrEmpty(htmlSnippet))
				return new HtmlContentProvider(htmlSnippet) {
					BackgroundColorHint = this.GetBackgroundColor()
				}.GetContent();
			else
				return null;
		}

		/// <summary>
		/// Gets the hint for the <see cref="Color"/> to be used as the background color of the content.
		/// </summary>
		/// <returns>A <see cref="Nullable{T}"/> instance containing the hint for the background <see cref="Color"/>.</returns>
		public Color? GetBackgroundColor() {
			return this.backgroundColorHint;
		}

		/// <summary>
		/// Sets the hint for the <see cref="Color"/> to be used as the background color of the content.
		/// </summary>
		/// <param name="value">A <see cref="Nullable{T}"/> instance containing the hint for the background <see cref="Color"/>.</param>
		public void SetBackgroundColor(Color? value) {
			this.backgroundColorHint = value;
		}

		/// <summary>
		/// Gets the <see cref="IHighlightingStyleRegistry"/> to use for color lookups.
		/// </summary>
		/// <returns>A <see cref="IHighlightingStyleRegistry"/> instance.</returns>
		public IHighlightingStyleRegistry GetStyleRegistry() {
			return this.highlightingStyleRegistry;
		}

		/// <summary>
		/// Private, so the registry can only be set through the constructor.
		/// </summary>
		private void SetStyleRegistry(IHighlightingStyleRegistry value) {
			this.highlightingStyleRegistry = value;
		}
		
		/// <summary>
		/// Gets the <see cref="IXmlSchemaResolver"/> to use for schema resolution.
		/// </summary>
		/// <returns>A <see cref="IXmlSchemaResolver"/> instance.</returns>
		public IXmlSchemaResolver GetSchemaResolver() {
			return this.xmlSchemaResolver;
		}

		/// <summary>
		/// Private, so the resolver can only be set through the constructor.
		/// </summary>
		private void SetSchemaResolver(IXmlSchemaResolver value) {
			this.xmlSchemaResolver = value;
		}

	}
}
