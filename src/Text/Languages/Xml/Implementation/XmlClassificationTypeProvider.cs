namespace QuaneniaSoftware.Text.Languages.Xml.Implementation {
	using System.Collections.Generic;
	using System.Drawing;
	using QuaneniaSoftware.Text;
	using QuaneniaSoftware.Text.Implementation;
	using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Highlighting;
	using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Highlighting.Implementation;

	/// <summary>
	/// Provides XML <see cref="IClassificationType"/> instances.
	/// </summary>
	public class XmlClassificationTypeProvider : IXmlClassificationTypeProvider {

		/// <summary>
		/// Never null after construction: a null argument falls back to the ambient registry.
		/// </summary>
		private IHighlightingStyleRegistry targetRegistry;

		/// <summary>
		/// Each field caches its classification type after the first property read, so the registry
		/// is queried at most once per successful lookup.
		/// </summary>
		private IClassificationType cEntity;
		private IClassificationType cDelimiter;
		private IClassificationType cName;
		private IClassificationType cAttribute;
		private IClassificationType cAttributeValue;
		private IClassificationType cComment;
		private IClassificationType cProcessingInstruction;
		private IClassificationType cXmlDeclaration;
		private IClassificationType cCDataSection;

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlClassificationTypeProvider"/> class.
		/// </summary>
		public XmlClassificationTypeProvider()
			: this(null) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlClassificationTypeProvider"/> class.
		/// </summary>
		/// <param name="targetRegistry">The target <see cref="IHighlightingStyleRegistry"/> for registering new <see cref="IClassificationType"/> instances.</param>
		public XmlClassificationTypeProvider(IHighlightingStyleRegistry targetRegistry) {
			// With no registry given, types go to the shared ambient registry, so every provider
			// built this way shares the same registered types and styles.
			if (targetRegistry == null)
				this.targetRegistry = AmbientHighlightingStyleRegistry.Instance;
			else
				this.targetRegistry = targetRegistry;
		}

		/// <summary>
		/// Gets a reference to the <see cref="IClassificationType"/> object that represents <c>XML</c> entities.
		/// </summary>
		public IClassificationType XmlEntity {
			get {
				if (this.cEntity == null) {
					string key = "XmlEntity";
					// An existing registration under the key is reused, so a style already set
					// elsewhere for "XmlEntity" is kept rather than replaced by the default red.
					this.cEntity = this.targetRegistry.GetClassificationType(key);
					if (this.cEntity == null) {
						this.cEntity = new ClassificationType(key, "XML entities");
						// Only a newly created type gets this default style; the colour is opaque
						// red (alpha 255).
						this.targetRegistry.Register(this.cEntity, new HighlightingStyle(Color.FromArgb(255, 255, 0, 0)));
					}
				}

				return this.cEntity;
			}
		}

		/// <summary>
		/// Gets a reference to the <see cref="IClassificationType"/> object that represents <c>XML</c> delimiters.
		/// </summary>
		public IClassificationType XmlDelimiter {
			get {
				if (this.cDelimiter == null) {
					string key = "XmlDelimiter";
					this.cDelimiter = this.targetRegistry.GetClassificationType(key);
					if (this.cDelimiter == null) {
						this.cDelimiter = new ClassificationType(key, "XML delimiters");
						// Delimiters and attribute values share the same opaque blue default.
						this.targetRegistry.Register(this.cDelimiter, new HighlightingStyle(Color.FromArgb(255, 0, 0, 255)));
					}
				}

				return this.cDelimiter;
			}
		}

		/// <summary>
		/// Gets a reference to the <see cref="IClassificationType"/> object that represents <c>XML</c> names.
		/// </summary>
		public IClassificationType XmlName {
			get {
				if (this.cName == null) {
					string key = "XmlName";
					this.cName = this.targetRegistry.GetClassificationType(key);
					if (this.cName == null) {
						this.cName = new ClassificationType(key, "XML names");
						// Names default to dark red, half the red intensity of entities and
						// attributes.
						this.targetRegistry.Register(this.cName, new HighlightingStyle(Color.FromArgb(255, 128, 0, 0)));
					}
				}

				return this.cName;
			}
		}

		/// <summary>
		/// Gets a reference to the <see cref="IClassificationType"/> object that represents <c>XML</c> attributes.
		/// </summary>
		public IClassificationType XmlAttribute {
			get {
				if (this.cAttribute == null) {
					string key = "XmlAttribute";
					this.cAttribute = this.targetRegistry.GetClassificationType(key);
					if (this.cAttribute == null) {
						this.cAttribute = new ClassificationType(key, "XML attributes");
						// Attributes share the entity default colour, so the two differ only if a
						// style is changed in the registry.
						this.targetRegistry.Register(this.cAttribute, new HighlightingStyle(Color.FromArgb(255, 255, 0, 0)));
					}
				}

				return this.cAttribute;
			}
		}

		/// <summary>
		/// Gets a reference to the <see cref="IClassificationType"/> object that represents <c>XML</c> attribute values.
		/// </summary>
		public IClassificationType XmlAttributeValue {
			get {
				if (this.cAttributeValue == null) {
					string key = "XmlAttributeValue";
					this.cAttributeValue = this.targetRegistry.GetClassificationType(key);
					if (this.cAttributeValue == null) {
						this.cAttributeValue = new ClassificationType(key, "XML attribute values");
						this.targetRegistry.Register(this.cAttributeValue, new HighlightingStyle(Color.FromArgb(255, 0, 0, 255)));
					}
				}

				return this.cAttributeValue;
			}
		}

		/// <summary>
		/// Gets a reference to the <see cref="IClassificationType"/> object that represents <c>XML</c> comments.
		/// </summary>
		public IClassificationType XmlComment {
			get {
				if (this.cComment == null) {
					string key = "XmlComment";
					this.cComment = this.targetRegistry.GetClassificationType(key);
					if (this.cComment == null) {
						this.cComment = new ClassificationType(key, "XML comments");
						// Comments default to dark green.
						this.targetRegistry.Register(this.cComment, new HighlightingStyle(Color.FromArgb(255, 0, 128, 0)));
					}
				}

				return this.cComment;
			}
		}

		/// <summary>
		/// Gets a reference to the <see cref="IClassificationType"/> object that represents <c>XML</c> processing instructions.
		/// </summary>
		public IClassificationType XmlProcessingInstruction {
			get {
				if (this.cProcessingInstruction == null) {
					string key = "XmlProcessingInstruction";
					this.cProcessingInstruction = this.targetRegistry.GetClassificationType(key);
					if (this.cProcessingInstruction == null) {
						this.cProcessingInstruction = new ClassificationType(key, "XML processing instructions");
						// Processing instructions and declarations share the same magenta default.
						this.targetRegistry.Register(this.cProcessingInstruction, new HighlightingStyle(Color.FromArgb(255, 255, 0, 255)));
					}
				}

				return this.cProcessingInstruction;
			}
		}

		/// <summary>
		/// Gets a reference to the <see cref="IClassificationType"/> object that represents <c>XML</c> declarations.
		/// </summary>
		public IClassificationType XmlDeclaration {
			get {
				if (this.cXmlDeclaration == null) {
					string key = "XmlDeclaration";
					this.cXmlDeclaration = this.targetRegistry.GetClassificationType(key);
					if (this.cXmlDeclaration == null) {
						this.cXmlDeclaration = new ClassificationType(key, "XML declarations");
						this.targetRegistry.Register(this.cXmlDeclaration, new HighlightingStyle(Color.FromArgb(255, 255, 0, 255)));
					}
				}

				return this.cXmlDeclaration;
			}
		}

		/// <summary>
		/// Gets a reference to the <see cref="IClassificationType"/> object that represents <c>XML</c> CDATA sections.
		/// </summary>
		public IClassificationType XmlCDataSection {
			get {
				if (this.cCDataSection == null) {
					string key = "XmlCDataSection";
					this.cCDataSection = this.targetRegistry.GetClassificationType(key);
					if (this.cCDataSection == null) {
						this.cCDataSection = new ClassificationType(key, "CDATA sections");
						// Unlike the other descriptions, this one omits the "XML" prefix.
						this.targetRegistry.Register(this.cCDataSection, new HighlightingStyle(Color.FromArgb(255, 128, 128, 128)));
					}
				}

				return this.cCDataSection;
			}
		}

		/// <summary>
		/// Gets the <see cref="IHighlightingStyleRegistry"/> instance that the class provides access to.
		/// </summary>
		public IHighlightingStyleRegistry Registry {
			get { return this.targetRegistry; }
		}

		/// <summary>
		/// Returns an enumerable list of all registered instances.
		/// </summary>
		/// <returns>An enumerable list of all registered instances.</returns>
		public IEnumerable<IClassificationType> RegisterAll() {
			// Reading each property forces lazy creation and registration, so calling this
			// registers every XML type in one step; the array order is fixed.
			return new IClassificationType[] {
				this.XmlEntity,
				this.XmlDelimiter,
				this.XmlName,
				this.XmlAttribute,
				this.XmlAttributeValue,
				this.XmlComment,
				this.XmlProcessingInstruction,
				this.XmlDeclaration,
				this.XmlCDataSection
			};
		}
	}
}
