using System;
using System.Diagnostics.CodeAnalysis;
namespace QuaneniaSoftware.Products.SyntaxEditor.Addons.Xml
{
    /// <summary>Represents the name of a resource string defined in the SyntaxEditorXmlAddOn assembly.</summary>
    public enum SRName
    {
        /// <summary>IntelliPrompt Popup Content: 'Attribute'.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
        IntelliPromptPopupContentAttribute,
        /// <summary>IntelliPrompt Popup Content: 'Ancestor element hierarchy'.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
        IntelliPromptPopupContentAncestorElementHierarchy,
        /// <summary>IntelliPrompt Popup Content: 'Character data within a CDATA section.'</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
        IntelliPromptPopupContentCDataSection,
        /// <summary>IntelliPrompt Popup Content: 'Comment'.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
        IntelliPromptPopupContentComment,
        /// <summary>IntelliPrompt Popup Content: 'Element'.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
        IntelliPromptPopupContentElement,
        /// <summary>IntelliPrompt Popup Content: 'Constraining facet'.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
        IntelliPromptPopupContentFacet,
        /// <summary>IntelliPrompt Popup Content: 'Namespace'.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
        IntelliPromptPopupContentNamespace,
        /// <summary>IntelliPrompt Popup Content: 'Namespace prefix'.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
        IntelliPromptPopupContentNamespacePrefix,
        /// <summary>IntelliPrompt Popup Content: 'Parent element'.</summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Intelli")]
        IntelliPromptPopupContentParentElement
    }
}
