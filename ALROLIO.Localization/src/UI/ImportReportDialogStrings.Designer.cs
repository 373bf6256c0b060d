namespace ALROLIO.Localization.LocalizationFiles.UI
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Reflection.Emit;
	using System.Xml.Linq;


	/// <summary>Provides access to localizable string resources.</summary>
	[DebuggerNonUserCode]
	public static class ImportReportDialogStrings
	{
		/// <summary>Gets the localized string 'CloseButtonCaption'.</summary>
		public static string CloseButtonCaption
		{
			[DebuggerStepThrough]
			get { return __ResourceManager.ReadString("CloseButtonCaption"); }
		}

		/// <summary>Gets the localized string 'GridHeader_Row'.</summary>
		public static string GridHeader_Row
		{
			[DebuggerStepThrough]
			get { return __ResourceManager.ReadString("GridHeader_Row"); }
		}

		/// <summary>Gets the localized string 'GridHeader_FieldName'.</summary>
		public static string GridHeader_FieldName
		{
			[DebuggerStepThrough]
			get { return __ResourceManager.ReadString("GridHeader_FieldName"); }
		}

		/// <summary>Gets the localized string 'GridHeader_Error'.</summary>
		public static string GridHeader_Error
		{
			[DebuggerStepThrough]
			get { return __ResourceManager.ReadString("GridHeader_Error"); }
		}

		/// <summary>Gets the localized string 'ImportResultMessage_HasErrors'.</summary>
		public static string ImportResultMessage_HasErrors
		{
			[DebuggerStepThrough]
			get { return __ResourceManager.ReadString("ImportResultMessage_HasErrors"); }
		}

		/// <summary>Gets the localized string 'ImportResultMessage_NoErrors'.</summary>
		public static string ImportResultMessage_NoErrors
		{
			[DebuggerStepThrough]
			get { return __ResourceManager.ReadString("ImportResultMessage_NoErrors"); }
		}

		/// <summary>Gets the localized string 'ImportResults_GroupHeader'.</summary>
		public static string ImportResults_GroupHeader
		{
			[DebuggerStepThrough]
			get { return __ResourceManager.ReadString("ImportResults_GroupHeader"); }
		}

		/// <summary>Gets the localized string 'ImportResults_ImportedRowsCaption'.</summary>
		public static string ImportResults_ImportedRowsCaption
		{
			[DebuggerStepThrough]
			get { return __ResourceManager.ReadString("ImportResults_ImportedRowsCaption"); }
		}

		/// <summary>Gets the localized string 'ImportResults_SkippedRowsCaption'.</summary>
		public static string ImportResults_SkippedRowsCaption
		{
			[DebuggerStepThrough]
			get { return __ResourceManager.ReadString("ImportResults_SkippedRowsCaption"); }
		}

		/// <summary>Gets the localized string 'ImportReportWindowTitle'.</summary>
		public static string ImportReportWindowTitle
		{
			[DebuggerStepThrough]
			get { return __ResourceManager.ReadString("ImportReportWindowTitle"); }
		}

		/// <summary>Provides access to localizable string resources (direct read from a file).</summary>
		[DebuggerNonUserCode]
		private static class __ResourceManager
		{
			#region Private constants

			/// <summary>The name of the XML file containing strings.</summary>
			private const string ResourceFileName = "ImportReportDialogStrings";

			/// <summary>Path to the directory containing strings XML files, it is relative from the application folder.</summary>
			private const string ResourceRelativeFolder = @"LocalizationFiles\UI";

			/// <summary>The name of the root XML element.</summary>
			private const string RootElement = "Strings";

			/// <summary>The name of the attribute containing a translation / text for an element.</summary>
			private const string ItemTextAttribute = "Text";

			/// <summary>The name of the XML sub-element containing one of the values for a collection element.</summary>
			private const string ValueElementName = "Value";

			/// <summary>The name of the attribute contining a name of the default culture (for a specific XML file).</summary>
			private const string DefaultCultureAttribute = "DefaultCulture";

			/// <summary>Error message template. Is used to indicate that we faield to read an item.</summary>
			private const string ReadItemError = "Error while reading the item '{0}'";

			/// <summary>Error message template. Is used to indicate that we faield to read strings file.</summary>
			private const string ReadFileError = "Error while reading the file '{0}'";

			#endregion


			#region Private fields

			/// <summary>Application's startup directory.</summary>
			private static readonly string _applicationDirectory;

			/// <summary>The name of the default culture (as specified in the corresponding XML file).</summary>
			private static string _defaultCultureName;

			/// <summary>The name of the XML file containing texts for the default culture.</summary>
			private static string _defaultCultureResFile;

			/// <summary>An XDocument for the default culture resource file.</summary>
			private static XDocument _defaultLangDoc;

			/// <summary>An XML root element for the default culture resource file.</summary>
			private static XElement _defaultLangDocRoot;

			/// <summary>The name of the current culture (the current UI language).</summary>
			private static string _currentCultureName;

			/// <summary>The name of the XML file containing texts for the current culture (current UI language).</summary>
			private static string _currentCultureResFile;

			/// <summary>An XDocument for the current culture resource file (current culture != default culture).</summary>
			private static XDocument _currentLangDoc;

			/// <summary>An XML root element for the current culture resource file (current culture != default culture).</summary>
			private static XElement _currentLangDocRoot;

			#endregion


			/// <summary>Initializes the static fields of this class.</summary>
			static __ResourceManager()
			{
				_applicationDirectory = AppDomain.CurrentDomain.GetAssemblies().
				                                  Where(assembly => !assembly.IsDynamic &&
				                                                    !(assembly is AssemblyBuilder) &&
				                                                    (assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder") &&
				                                                    assembly.CodeBase.EndsWith(".exe")).
				                                  Select(assembly => Path.GetDirectoryName(new Uri(assembly.EscapedCodeBase).LocalPath)).
				                                  FirstOrDefault();
				Initialize();
			}

			/// <summary>(Re)Initializes the resource manager.</summary>
			private static void Initialize()
			{
				_currentLangDoc     = null;
				_currentLangDocRoot = null;

				try
				{
					_defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, $"{ResourceFileName}.xml");
					_defaultLangDoc        = XDocument.Load(_defaultCultureResFile);

					_defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
					_defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);

					_currentCultureName = System.Globalization.CultureInfo.CurrentUICulture.Name;

					if (String.Compare(_currentCultureName, _defaultCultureName, true) == 0)
					{
						_currentCultureResFile = _defaultCultureResFile;
					}
					else
					{
						_currentCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder, $"{ResourceFileName}.{_currentCultureName}.xml");
					}

					if (File.Exists(_currentCultureResFile))
					{
						try
						{
							_currentLangDoc     = XDocument.Parse(File.ReadAllText(_currentCultureResFile));
							_currentLangDocRoot = _currentLangDoc.Element(RootElement);
						}
						catch (Exception)
						{
						}
					}
				}
				catch (Exception)
				{
					_defaultLangDoc = null; //To prevent any further attempts
				}
			}

			/// <summary>Reads a specified string from the resources.</summary>
			/// <param name="itemName">Name of the string to be read from a resources file.</param>
			/// <returns>A string value.</returns>
			public static string ReadString(string itemName)
			{
				try
				{
					string postfix;
					var    element = ReadItem(itemName, out var error, out postfix);
					if (error != null)
					{
						return error;
					}

					var result = (string)element.Attribute(ItemTextAttribute);
					if (postfix != null)
					{
						result += " " + postfix;
					}

					return result;
				}
				catch (Exception)
				{
					return String.Format(ReadItemError, itemName);
				}
			}

			/// <summary>Reads a collection of strings from the resources.</summary>
			/// <param name="itemName">Name of the string (with values) to be read from a resources file.</param>
			/// <returns>A collection of string values.</returns>
			public static string[] ReadStrings(string itemName)
			{
				try
				{
					string postfix;
					var    element = ReadItem(itemName, out var error, out postfix);
					if (error != null)
					{
						return new string[] { error };
					}

					var result = element.Elements(ValueElementName).Select(v => (string)v.Attribute(ItemTextAttribute)).ToArray();
					if (postfix != null)
					{
						for (var i = 0; i < result.Length; i++)
						{
							result[i] += " " + postfix;
						}
					}

					return result;
				}
				catch (Exception)
				{
					return new string[] { String.Format(ReadItemError, itemName) };
				}
			}

			/// <summary>Reads an element corresponding to a specified resource item (and makes sure that we use the right resources file
			/// depending on the current culture).</summary>
			/// <param name="itemName"> Name of a resource item to be read.</param>
			/// <param name="error">  [out] An error message (if any) reading the resource item.</param>
			/// <param name="postfix">[out] An optional resource item postfix (currently always <c>null</c>).</param>
			/// <returns>An XElement corresponding to a resource item (suitable for reading different attributes if any). <c>null</c> is returned if an
			/// element (<c>resourceItem</c>) has not been found neither in the default culture nor in the current (but both resource files have been read
			/// successfully).</returns>
			private static XElement ReadItem(string itemName, out string error, out string postfix)
			{
				if (_currentCultureName != System.Globalization.CultureInfo.CurrentUICulture.Name)
				{
					//We need to re-initialize resource manager. Someone changed UI language.
					Initialize();
				}

				error   = null;
				postfix = null;

				if (_defaultLangDocRoot == null)
				{
					error = String.Format(ReadFileError, _defaultCultureResFile);
					return null;
				}

				if ((_currentLangDocRoot != null) && (_currentLangDocRoot.Element(itemName) != null))
				{
					return _currentLangDocRoot.Element(itemName);
				}

				return _defaultLangDocRoot.Element(itemName);
			}
		}
	}
}
