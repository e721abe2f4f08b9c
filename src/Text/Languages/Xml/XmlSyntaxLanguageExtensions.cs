namespace QuaneniaSoftware.Text.Languages.Xml {
	using System;
	using QuaneniaSoftware.Text;

	/// <summary>
	/// Provides XML language extensions to the <see cref="ISyntaxLanguage"/> class.
	/// </summary>
	public static class XmlSyntaxLanguageExtensions {

		/// <summary>
		/// Gets the XML end tag auto-completer for a language.
		/// </summary>
		/// <param name="language">The target language.</param>
		/// <returns>
		/// The XML end tag auto-completeer registered with the language or <see langword="null"/>
		/// if none was registered.
		/// </returns>
		public static IXmlEndTagAutoCompleter GetXmlEndTagAutoCompleter(this ISyntaxLanguage language) {
			if (language == null) throw new ArgumentNullException(nameof(language));

			// The service is looked up by its interface type, so only an instance registered as
			// IXmlEndTagAutoCompleter is found here.
			return language.GetService<IXmlEndTagAutoCompleter>();
		}

		/// <summary>
		/// Registers an XML end tag auto-completer for a language.
		/// </summary>
		/// <param name="language">The target language.</param>
		/// <param name="value">The XML end tag auto-completer.</param>
		public static void RegisterXmlEndTagAutoCompleter(this ISyntaxLanguage language, IXmlEndTagAutoCompleter value) {
			if (language == null) throw new ArgumentNullException(nameof(language));

			// The generic argument is inferred from the parameter's static type, so the service is
			// keyed by IXmlEndTagAutoCompleter even when the object implements other interfaces.
			language.RegisterService(value);
		}

		/// <summary>
		/// Unregister any XML end tag auto-completer for a language.
		/// </summary>
		/// <param name="language">The target language.</param>
		public static void UnregisterXmlEndTagAutoCompleter(this ISyntaxLanguage language) {
			if (language == null) throw new ArgumentNullException(nameof(language));

			language.UnregisterService<IXmlEndTagAutoCompleter>();
		}

		/// <summary>
		/// Gets the XML schema resolver for a language.
		/// </summary>
		/// <param name="language">The target language.</param>
		/// <returns>
		/// The XML schema resolver registered with the language or <see langword="null"/>
		/// if none was registered.
		/// </returns>
		public static IXmlSchemaResolver GetXmlSchemaResolver(this ISyntaxLanguage language) {
			if (language == null) throw new ArgumentNullException(nameof(language));

			// Returns null when no resolver was registered; callers must handle that case.
			return language.GetService<IXmlSchemaResolver>();
		}

		/// <summary>
		/// Registers an XML schema resolver for a language.
		/// </summary>
		/// <param name="language">The target language.</param>
		/// <param name="value">The XML schema resolver.</param>
		public static void RegisterXmlSchemaResolver(this ISyntaxLanguage language, IXmlSchemaResolver value) {
			if (language == null) throw new ArgumentNullException(nameof(language));

			// Registration is keyed by IXmlSchemaResolver through the inferred type argument, so
			// the Get and Unregister calls for that type find this instance.
			language.RegisterService(value);
		}

		/// <summary>
		/// Unregister any XML schema resolver for a language.
		/// </summary>
		/// <param name="language">The target language.</param>
		public static void UnregisterXmlSchemaResolver(this ISyntaxLanguage language) {
			if (language == null) throw new ArgumentNullException(nameof(language));

			language.UnregisterService<IXmlSchemaResolver>();
		}

		/// <summary>
		/// Gets the XML validator for a language.
		/// </summary>
		/// <param name="language">The target language.</param>
		/// <returns>
		/// The XML validator registered with the language or <see langword="null"/>
		/// if none was registered.
		/// </returns>
		public static IXmlValidator GetXmlValidator(this ISyntaxLanguage language) {
			// Only the language is checked; a null validator is passed on to RegisterService as
			// given.
			if (language == null) throw new ArgumentNullException(nameof(language));

			return language.GetService<IXmlValidator>();
		}

		/// <summary>
		/// Registers an XML validator for a language.
		/// </summary>
		/// <param name="language">The target language.</param>
		/// <param name="value">The XML validator.</param>
		public static void RegisterXmlValidator(this ISyntaxLanguage language, IXmlValidator value) {
			if (language == null) throw new ArgumentNullException(nameof(language));

			// Keyed by IXmlValidator through the inferred type argument, so the validator is found
			// by GetXmlValidator.
			language.RegisterService(value);
		}

		/// <summary>
		/// Unregister any XML validator for a language.
		/// </summary>
		/// <param name="language">The target language.</param>
		public static void UnregisterXmlValidator(this ISyntaxLanguage language) {
			if (language == null) throw new ArgumentNullException(nameof(language));

			// Removes whatever is registered for IXmlValidator, whichever overload put it there.
			language.UnregisterService<IXmlValidator>();
		}
	}
}
