// Stand-in for the editor host: plain implementations of languages, classification types and change options.
namespace QuaneniaSoftware.Text.Implementation {
	using System;
	using System.Collections.Generic;
	using QuaneniaSoftware.Text;

	/// <summary>A language: a key and its services, keyed by the type they are registered as.</summary>
	public class SyntaxLanguage : ISyntaxLanguage {
		private readonly List<KeyValuePair<Type, object>> services = new List<KeyValuePair<Type, object>>();

		public SyntaxLanguage(string key) {
			Key = key;
		}

		public string Key { get; }

		public T GetService<T>() where T : class {
			int index = IndexOf(typeof(T));
			return (index >= 0) ? services[index].Value as T : null;
		}

		public IEnumerable<T> GetServices<T>() where T : class {
			List<T> result = new List<T>();
			foreach (KeyValuePair<Type, object> entry in services) {
				if ((entry.Value is T service) && !result.Exists(s => ReferenceEquals(s, service)))
					result.Add(service);
			}
			return result;
		}

		/// <summary>Registers a service under <typeparamref name="T"/>; a null value unregisters it.</summary>
		public void RegisterService<T>(T value) where T : class {
			if (value == null) {
				UnregisterService<T>();
				return;
			}
			int index = IndexOf(typeof(T));
			if (index >= 0)
				services[index] = new KeyValuePair<Type, object>(typeof(T), value);
			else
				services.Add(new KeyValuePair<Type, object>(typeof(T), value));
		}

		public void UnregisterService<T>() where T : class {
			int index = IndexOf(typeof(T));
			if (index >= 0)
				services.RemoveAt(index);
		}

		private int IndexOf(Type type) {
			return services.FindIndex(entry => entry.Key == type);
		}
	}

	/// <summary>A classification type.</summary>
	public class ClassificationType : IClassificationType {
		public ClassificationType(string key, string description) {
			Key = key;
			Description = description;
		}
		public string Key { get; }
		public string Description { get; }
	}

	/// <summary>Options of a text change.</summary>
	public class TextChangeOptions : ITextChangeOptions {
		public bool CheckReadOnly { get; set; }
		public bool RetainSelection { get; set; }
	}
}
