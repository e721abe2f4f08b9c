namespace QuaneniaSoftware.Text.Languages.Xml.Ast.Implementation {
	using System.Collections.Generic;
	using QuaneniaSoftware.Text.Parsing;
	using QuaneniaSoftware.Text.Parsing.Implementation;

	/// <summary>Provides the ids of the XML AST nodes.</summary>
	public static class XmlAstNodeId {
		/// <summary>The id of a <see cref="CompilationUnit"/>.</summary>
		public const int CompilationUnit = 15001;
		/// <summary>The id of an <see cref="Implementation.ElementAttribute"/>.</summary>
		public const int ElementAttribute = 15002;
		/// <summary>The id of an <see cref="Implementation.ElementContent"/>.</summary>
		public const int ElementContent = 15003;
		/// <summary>The id of an <see cref="Implementation.Element"/>.</summary>
		public const int Element = 15004;
		/// <summary>The id of an <see cref="Implementation.EndTag"/>.</summary>
		public const int EndTag = 15005;
	}

	/// <summary>Represents the root of an XML AST; its nodes are the top-level elements.</summary>
	public class CompilationUnit : AstNodeBase {
		/// <inheritdoc />
		public override int Id { get { return XmlAstNodeId.CompilationUnit; } }
		/// <summary>Gets whether there are any top-level elements.</summary>
		public bool HasNodes { get { return Children.Count > 0; } }
		/// <summary>Gets the top-level elements.</summary>
		public IList<IAstNode> Nodes { get { return Children; } }
	}

	/// <summary>Represents the content of an element; its nodes are the child elements.</summary>
	public class ElementContent : AstNodeBase {
		/// <inheritdoc />
		public override int Id { get { return XmlAstNodeId.ElementContent; } }
		/// <summary>Gets whether there are any child elements.</summary>
		public bool HasNodes { get { return Children.Count > 0; } }
		/// <summary>Gets the child elements.</summary>
		public IList<IAstNode> Nodes { get { return Children; } }
	}

	/// <summary>Represents an element, from its <c>&lt;</c> to the end of what closes it.</summary>
	public class Element : AstNodeBase {
		private readonly List<ElementAttribute> attributes = new List<ElementAttribute>();
		/// <inheritdoc />
		public override int Id { get { return XmlAstNodeId.Element; } }
		/// <summary>Gets or sets the name, its prefix included.</summary>
		public string Name { get; set; }
		/// <summary>Gets the attributes.</summary>
		public IList<ElementAttribute> Attributes { get { return attributes; } }
		/// <summary>Gets whether there are any attributes.</summary>
		public bool HasAttributes { get { return attributes.Count > 0; } }
		/// <summary>Gets or sets the content; null for an element closed by <c>/&gt;</c>.</summary>
		public ElementContent Content { get; set; }
		/// <summary>Gets or sets the end tag; null when the element is not closed by one.</summary>
		public EndTag EndTag { get; set; }
	}

	/// <summary>Represents an attribute, from its name to the end of its value.</summary>
	public class ElementAttribute : AstNodeBase {
		/// <inheritdoc />
		public override int Id { get { return XmlAstNodeId.ElementAttribute; } }
		/// <summary>Gets or sets the name, its prefix included.</summary>
		public string Name { get; set; }
		/// <summary>Gets or sets the value without its quotes.</summary>
		public string Value { get; set; }
	}

	/// <summary>Represents an end tag, from its <c>&lt;/</c> to its <c>&gt;</c>.</summary>
	public class EndTag : AstNodeBase {
		/// <inheritdoc />
		public override int Id { get { return XmlAstNodeId.EndTag; } }
		/// <summary>Gets or sets the name, its prefix included.</summary>
		public string Name { get; set; }
	}
}
