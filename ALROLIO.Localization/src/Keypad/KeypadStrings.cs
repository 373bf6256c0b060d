/*
 * Serves a fixed set of keypad UI strings as static properties, reading each value on demand from
 * XML files kept beside the running executable. Every getter passes its own key name to a nested
 * loader. The loader loads a default-language file and a per-culture file chosen by the current UI
 * culture name, and falls back to the default file for any key the culture file lacks. It re-runs
 * its setup whenever the name of CurrentUICulture changes between reads, so a culture switch at
 * run time takes effect on the next property access. Failures while loading files or reading items
 * become formatted error text, returned in place of the string.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;
using System.IO;

namespace ALROLIO.Localization.LocalizationFiles.Keypad {
    /// <summary>
    /// Holds one read-only property per key, String000 through String159, which makes 160 keys.
    /// Nothing is cached per property, so every access goes back to the loaded XML documents and
    /// picks up a culture change.
    /// </summary>
    public static class KeypadStrings
    {
        /// <summary>
        /// Returns the Text attribute of the element named String000 under the Strings root. It
        /// looks in the current culture's file first, then in the default file. If the key is
        /// absent from both, it returns "Error while reading the item 'String000'" instead of
        /// throwing. The later properties differ only in the key name they pass.
        /// </summary>
        public static string String000
        {
            // Makes the debugger step over this one-line getter rather than into it. The same
            // attribute sits on every getter below.
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String000"); }
        }

        public static string String001
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String001"); }
        }

        public static string String002
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String002"); }
        }

        public static string String003
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String003"); }
        }

        public static string String004
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String004"); }
        }

        public static string String005
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String005"); }
        }

        public static string String006
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String006"); }
        }

        public static string String007
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String007"); }
        }

        public static string String008
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String008"); }
        }

        public static string String009
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String009"); }
        }

        public static string String010
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String010"); }
        }

        public static string String011
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String011"); }
        }

        public static string String012
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String012"); }
        }

        public static string String013
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String013"); }
        }

        public static string String014
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String014"); }
        }

        public static string String015
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String015"); }
        }

        public static string String016
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String016"); }
        }

        public static string String017
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String017"); }
        }

        public static string String018
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String018"); }
        }

        public static string String019
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String019"); }
        }

        public static string String020
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String020"); }
        }

        public static string String021
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String021"); }
        }

        public static string String022
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String022"); }
        }

        public static string String023
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String023"); }
        }

        public static string String024
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String024"); }
        }

        public static string String025
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String025"); }
        }

        public static string String026
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String026"); }
        }

        public static string String027
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String027"); }
        }

        public static string String028
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String028"); }
        }

        public static string String029
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String029"); }
        }

        public static string String030
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String030"); }
        }

        public static string String031
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String031"); }
        }

        public static string String032
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String032"); }
        }

        public static string String033
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String033"); }
        }

        public static string String034
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String034"); }
        }

        public static string String035
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String035"); }
        }

        public static string String036
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String036"); }
        }

        public static string String037
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String037"); }
        }

        public static string String038
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String038"); }
        }

        public static string String039
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String039"); }
        }

        public static string String040
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String040"); }
        }

        public static string String041
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String041"); }
        }

        public static string String042
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String042"); }
        }

        public static string String043
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String043"); }
        }

        public static string String044
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String044"); }
        }

        public static string String045
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String045"); }
        }

        public static string String046
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String046"); }
        }

        public static string String047
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String047"); }
        }

        public static string String048
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String048"); }
        }

        public static string String049
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String049"); }
        }

        public static string String050
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String050"); }
        }

        public static string String051
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String051"); }
        }

        public static string String052
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String052"); }
        }

        public static string String053
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String053"); }
        }

        public static string String054
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String054"); }
        }

        public static string String055
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String055"); }
        }

        public static string String056
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String056"); }
        }

        public static string String057
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String057"); }
        }

        public static string String058
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String058"); }
        }

        public static string String059
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String059"); }
        }

        public static string String060
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String060"); }
        }

        public static string String061
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String061"); }
        }

        public static string String062
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String062"); }
        }

        public static string String063
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String063"); }
        }

        public static string String064
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String064"); }
        }

        public static string String065
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String065"); }
        }

        public static string String066
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String066"); }
        }

        public static string String067
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String067"); }
        }

        public static string String068
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String068"); }
        }

        public static string String069
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String069"); }
        }

        public static string String070
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String070"); }
        }

        public static string String071
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String071"); }
        }

        public static string String072
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String072"); }
        }

        public static string String073
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String073"); }
        }

        public static string String074
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String074"); }
        }

        public static string String075
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String075"); }
        }

        public static string String076
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String076"); }
        }

        public static string String077
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String077"); }
        }

        public static string String078
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String078"); }
        }

        public static string String079
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String079"); }
        }

        public static string String080
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String080"); }
        }

        public static string String081
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String081"); }
        }

        public static string String082
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String082"); }
        }

        public static string String083
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String083"); }
        }

        public static string String084
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String084"); }
        }

        public static string String085
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String085"); }
        }

        public static string String086
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String086"); }
        }

        public static string String087
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String087"); }
        }

        public static string String088
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String088"); }
        }

        public static string String089
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String089"); }
        }

        public static string String090
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String090"); }
        }

        public static string String091
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String091"); }
        }

        public static string String092
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String092"); }
        }

        public static string String093
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String093"); }
        }

        public static string String094
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String094"); }
        }

        public static string String095
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String095"); }
        }

        public static string String096
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String096"); }
        }

        public static string String097
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String097"); }
        }

        public static string String098
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String098"); }
        }

        public static string String099
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String099"); }
        }

        public static string String100
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String100"); }
        }

        public static string String101
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String101"); }
        }

        public static string String102
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String102"); }
        }

        public static string String103
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String103"); }
        }

        public static string String104
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String104"); }
        }

        public static string String105
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String105"); }
        }

        public static string String106
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String106"); }
        }

        public static string String107
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String107"); }
        }

        public static string String108
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String108"); }
        }

        public static string String109
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String109"); }
        }

        public static string String110
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String110"); }
        }

        public static string String111
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String111"); }
        }

        public static string String112
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String112"); }
        }

        public static string String113
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String113"); }
        }

        public static string String114
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String114"); }
        }

        public static string String115
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String115"); }
        }

        public static string String116
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String116"); }
        }

        public static string String117
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String117"); }
        }

        public static string String118
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String118"); }
        }

        public static string String119
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String119"); }
        }

        public static string String120
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String120"); }
        }

        public static string String121
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String121"); }
        }

        public static string String122
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String122"); }
        }

        public static string String123
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String123"); }
        }

        public static string String124
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String124"); }
        }

        public static string String125
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String125"); }
        }

        public static string String126
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String126"); }
        }

        public static string String127
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String127"); }
        }

        public static string String128
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String128"); }
        }

        public static string String129
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String129"); }
        }

        public static string String130
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String130"); }
        }

        public static string String131
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String131"); }
        }

        public static string String132
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String132"); }
        }

        public static string String133
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String133"); }
        }

        public static string String134
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String134"); }
        }

        public static string String135
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String135"); }
        }

        public static string String136
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String136"); }
        }

        public static string String137
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String137"); }
        }

        public static string String138
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String138"); }
        }

        public static string String139
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String139"); }
        }

        public static string String140
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String140"); }
        }

        public static string String141
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String141"); }
        }

        public static string String142
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String142"); }
        }

        public static string String143
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String143"); }
        }

        public static string String144
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String144"); }
        }

        public static string String145
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String145"); }
        }

        public static string String146
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String146"); }
        }

        public static string String147
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String147"); }
        }

        public static string String148
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String148"); }
        }

        public static string String149
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String149"); }
        }

        public static string String150
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String150"); }
        }

        public static string String151
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String151"); }
        }

        public static string String152
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String152"); }
        }

        public static string String153
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String153"); }
        }

        public static string String154
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String154"); }
        }

        public static string String155
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String155"); }
        }

        public static string String156
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String156"); }
        }

        public static string String157
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String157"); }
        }

        public static string String158
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String158"); }
        }

        /// <summary>
        /// Last key in the set. A new key needs a property like these and an element with the same
        /// name in the default file. Without the element, the getter returns the item error text
        /// rather than a value.
        /// </summary>
        public static string String159
        {
            [DebuggerStepThrough]
            get { return __ResourceManager.ReadString("String159"); }
        }

        /// <summary>
        /// Keeps all loaded state in static fields shared by every property. Initialize fills those
        /// fields, and ReadItem checks the culture and calls Initialize again before each lookup if
        /// needed. ReadString and ReadStrings turn the element it returns into text.
        /// </summary>
        private static class __ResourceManager
        {
            #region Initialization

            /// <summary>
            /// Directory of the host executable, set once in the static constructor. Initialize
            /// needs it to build both file paths, so it must be assigned first.
            /// </summary>
            private static readonly string _applicationDirectory;
            /// <summary>
            /// Parsed default-language file. It is set to null when loading fails.
            /// </summary>
            private static XDocument _defaultLangDoc;
            /// <summary>
            /// Strings root of the default file. ReadItem treats a null value here as "no file
            /// loaded" and reports the file error.
            /// </summary>
            private static XElement _defaultLangDocRoot;
            /// <summary>
            /// Value of the DefaultCulture attribute on the default file's root. It is null when
            /// the attribute is missing.
            /// </summary>
            private static string _defaultCultureName;
            /// <summary>
            /// Full path of the default file. It is also the path shown in the file error text.
            /// </summary>
            private static string _defaultCultureResFile;
            /// <summary>
            /// Parsed culture-specific file, or null when there is none or it could not be read.
            /// </summary>
            private static XDocument _currentLangDoc;
            /// <summary>
            /// Strings root of the culture file. When it is null, every key is looked up in the
            /// default file.
            /// </summary>
            private static XElement _currentLangDocRoot;
            /// <summary>
            /// UI culture name that the current documents were loaded for. ReadItem compares it
            /// with CurrentUICulture.Name before each read to decide whether to reload.
            /// </summary>
            private static string _currentCultureName;
            /// <summary>
            /// Path of the culture file. When the culture matches the default culture, it is the
            /// same path as the default file.
            /// </summary>
            private static string _currentCultureResFile;

            /// <summary>
            /// Base name of both files: the default is KeypadStrings.xml and a culture file is
            /// KeypadStrings.&lt;culture&gt;.xml.
            /// </summary>
            private const string ResourceFileName = "KeypadStrings";
            /// <summary>
            /// Folder under the executable's directory that holds the files. Path.Combine joins it
            /// as a relative part, and its backslash acts as a folder separator on Windows.
            /// </summary>
            private const string ResourceRelativeFolder = @"LocalizationFiles\Keypad";
            private const string RootElement = "Strings";
            /// <summary>
            /// Attribute that carries the text, both on a key element and on each of its Value
            /// children.
            /// </summary>
            private const string ItemTextAttribute = "Text";
            /// <summary>
            /// Child element name that ReadStrings uses for multi-value keys.
            /// </summary>
            private const string ValueElementName = "Value";
            private const string DefaultCultureAttribute = "DefaultCulture";
            /// <summary>
            /// Format for any failure while reading one key; {0} is the key name.
            /// </summary>
            private const string ReadItemError = "Error while reading the item '{0}'";
            /// <summary>
            /// Format used when the default file is unavailable; {0} is the default file path.
            /// </summary>
            private const string ReadFileError = "Error while reading the file '{0}'";

            /// <summary>
            /// Runs once, before the first property read. It resolves the application directory and
            /// then loads both documents.
            /// </summary>
            static __ResourceManager()
            {
                _applicationDirectory = AppDomain.CurrentDomain.GetAssemblies().
                  Where(assembly => !assembly.IsDynamic
                    && !(assembly is System.Reflection.Emit.AssemblyBuilder)
                    && (assembly.GetType().FullName != "System.Reflection.Emit.InternalAssemblyBuilder")
                    && assembly.CodeBase.EndsWith(".exe")).
                  Select(assembly => Path.GetDirectoryName(new Uri(assembly.EscapedCodeBase).LocalPath)).FirstOrDefault();

                // Must follow the directory lookup, because Initialize combines paths from
                // _applicationDirectory.
                Initialize();
            }

            /// <summary>
            /// Loads the default file, records the current UI culture, and then loads the matching
            /// culture file if one exists. Because the cached culture name is only updated after
            /// the default file loads, a failed load leaves the name different from
            /// CurrentUICulture.Name. ReadItem then calls Initialize again on every read, retrying
            /// until the file can be loaded.
            /// </summary>
            private static void Initialize()
            {
                // Any failure in the default-file steps skips the culture-file steps as well and
                // lands in the catch at the bottom.
                try
                {
                    // For example, with the directory C:\App this gives
                    // C:\App\LocalizationFiles\Keypad\KeypadStrings.xml.
                    _defaultCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder,
                      ResourceFileName + ".xml");
                    // XDocument.Load throws if the file is missing or not well-formed XML. That
                    // sends control to the outer catch before any culture state is touched.
                    _defaultLangDoc = XDocument.Load(_defaultCultureResFile);
                    // Element returns null if the document's root is not named Strings. The
                    // attribute read on the next line then throws and ends in the outer catch.
                    _defaultLangDocRoot = _defaultLangDoc.Element(RootElement);
                    // The explicit string cast of an XAttribute yields null when the attribute is
                    // absent. In that case the comparison below never reports a match, so a
                    // culture-specific file is always looked for.
                    _defaultCultureName = (string)_defaultLangDocRoot.Attribute(DefaultCultureAttribute);

                    // Captured so that ReadItem can detect a later change of CurrentUICulture and
                    // reload.
                    _currentCultureName = CultureInfo.CurrentUICulture.Name;
                    // The comparison ignores case, so a current culture "en-us" matches a
                    // DefaultCulture of "en-US".
                    if (String.Compare(_currentCultureName, _defaultCultureName, true) == 0)
                    {
                        // Reuses the default path. The existence check below then parses the same
                        // file a second time into a separate document, so lookups are served from
                        // the current-culture branch.
                        _currentCultureResFile = _defaultCultureResFile;
                    }
                    else
                    {
                        // For example, culture "de-DE" gives KeypadStrings.de-DE.xml in the same
                        // folder as the default file.
                        _currentCultureResFile = Path.Combine(_applicationDirectory, ResourceRelativeFolder,
                          String.Format("{0}.{1}.xml", ResourceFileName, _currentCultureName));
                    }

                    // Cleared before the existence check, so a document left from an earlier
                    // culture is not used after switching to a culture that has no file.
                    _currentLangDoc = null;
                    _currentLangDocRoot = null;
                    // A missing culture file is not an error. Lookups simply fall back to the
                    // default file for every key.
                    if (File.Exists(_currentCultureResFile))
                    {
                        try
                        {
                            // Reads the file as text and parses it. A parse error is swallowed by
                            // the empty catch, which leaves both current fields null, so every key
                            // falls back to the default file.
                            _currentLangDoc = XDocument.Parse(File.ReadAllText(_currentCultureResFile));
                            // Null if the culture file's root is not named Strings, which again
                            // means every key falls back to the default file.
                            _currentLangDocRoot = _currentLangDoc.Element(RootElement);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch (Exception)
                {
                    // Marks the default file as not loaded. On the first run the default root has
                    // not been assigned yet, so ReadItem finds it null and returns the file error
                    // text.
                    _defaultLangDoc = null;
                }
            }

            #endregion Initialization

            /// <summary>
            /// Returns the key's single text value. On a file failure it returns the file error
            /// message, and on any failure for this key it returns the item error message, so
            /// callers always get a string or null, never an exception from this method.
            /// </summary>
            public static string ReadString(string itemName)
            {
                try
                {
                    string error; string postfix;
                    // The element may be null even when no error is set, because ReadItem returns
                    // null for a key missing from both files.
                    XElement item = ReadItem(itemName, out error, out postfix);
                    // A file-level failure is returned as the displayed text itself.
                    if (error != null) return error;
                    // Throws NullReferenceException when the item is null, which the catch turns
                    // into the item error text. If the element exists but has no Text attribute,
                    // the cast gives null.
                    string retVal = (string)item.Attribute(ItemTextAttribute);

                    // A non-null postfix is appended after one space: text "OK" with postfix "(2)"
                    // gives "OK (2)".
                    if (postfix != null)
                        retVal += " " + postfix;

                    return retVal;
                }
                catch (Exception)
                {
                    // For example, a missing String042 ends here as "Error while reading the item
                    // 'String042'".
                    return String.Format(ReadItemError, itemName);
                }
            }

            /// <summary>
            /// Multi-value form of ReadString. It returns the Text of each Value child of the key's
            /// element, in document order. Errors come back as a one-element array holding the
            /// message, so callers cannot tell an error from a single real value by length alone.
            /// </summary>
            public static string[] ReadStrings(string itemName)
            {
                try
                {
                    string error; string postfix;
                    // Same lookup path and culture check as ReadString.
                    XElement item = ReadItem(itemName, out error, out postfix);
                    if (error != null) return (new string[] { error });
                    // An element with no Value children yields an empty array. A Value child
                    // without a Text attribute yields a null entry. A null item throws here and is
                    // caught below.
                    string[] retVal = item.Elements(ValueElementName).
                      Select(v => (string)v.Attribute(ItemTextAttribute)).ToArray();

                    if (postfix != null)
                    {
                        // Appends the postfix to every entry in place. A null entry becomes the
                        // postfix with a leading space, because concatenating with null treats it
                        // as empty.
                        for (int index = 0; index < retVal.Length; index++)
                            retVal[index] += " " + postfix;
                    }

                    return retVal;
                }
                catch (Exception)
                {
                    // The item error message is wrapped in an array so the return type stays the
                    // same on failure.
                    return (new string[] { String.Format(ReadItemError, itemName) });
                }
            }

            /// <summary>
            /// Finds the element for a key, preferring the current culture's document and otherwise
            /// taking the default one. It reloads both documents first if the UI culture has
            /// changed since the last load. It returns null with no error when the key is in
            /// neither file; the callers' catch blocks rely on that case to produce the item error
            /// text.
            /// </summary>
            private static XElement ReadItem(string itemName, out string error, out string postfix)
            {
                // Compares the name exactly, with case. For example, after CurrentUICulture
                // changes from "en-US" to "fr-FR", the next read loads KeypadStrings.fr-FR.xml
                // before looking up the key.
                if (_currentCultureName != CultureInfo.CurrentUICulture.Name)
                {
                    Initialize();
                }

                // Set only after a possible Initialize, and before any return, as an out parameter
                // must be assigned on every path.
                error = null;
                postfix = null;

                // Checked after a possible reload, so a default file that has just become readable
                // is picked up on this same read.
                if (_defaultLangDocRoot == null)
                {
                    // If the path itself could not be built, _defaultCultureResFile is null, and
                    // the message shows an empty file name.
                    error = String.Format(ReadFileError, _defaultCultureResFile);
                    return null;
                }

                // Element matches the first direct child with that name, so a duplicated key uses
                // its first occurrence. An element present in the culture file wins even if its
                // Text attribute is missing or empty. Otherwise the default file is searched, and
                // the result may be null.
                if (_currentLangDocRoot == null || _currentLangDocRoot.Element(itemName) == null) return _defaultLangDocRoot.Element(itemName);
                // Reached only when the culture file has the key.
                return _currentLangDocRoot.Element(itemName);
            }
        }
    }
}
