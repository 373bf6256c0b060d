/*
 * Whenever its DataContext changes, the control rebuilds a row of icons for a RelationInfo. It
 * highlights the row when the item is selected, then shows one of three things: one icon per
 * distinct relation type, in sort order; a single relation type icon; or an error icon whose
 * tooltip holds the error text. ImagesCache builds one shared BitmapImage per relation type on
 * first use, and every control reuses those instances. Any other DataContext leaves the control
 * empty with a transparent background.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ALROLIO.Dal.Entities;
using ALROLIO.UI.Functionality.Common.UserToGroupRelations;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ALROLIO.UI.Controls
{
    /// <summary>
    /// Interaction logic for UserToGroupMultRelationDisplayControl.xaml
    /// </summary>
    public partial class UserToGroupRelationDisplayControl : UserControl
    {
        /// <summary>
        /// Holds the images already shown for the current DataContext. The cache returns the same
        /// instance for a given type, so the Contains check turns a repeated type into a single
        /// icon.
        /// </summary>
        private readonly List<BitmapImage> _usedImagesIndex = new List<BitmapImage>();

        public UserToGroupRelationDisplayControl()
        {
            InitializeComponent();
            // There are no bindings here; the whole display is rebuilt from this handler.
            DataContextChanged += UserToGroupMultRelationDisplayControl_DataContextChanged;
        }


        private void UserToGroupMultRelationDisplayControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Clears the previous content first, so a new DataContext never shows icons or a
            // highlight left over from the old one.
            _images.Children.Clear();
            _usedImagesIndex.Clear();
            _gridMainLayout.Background = Brushes.Transparent;

            if (DataContext == null || !(DataContext is RelationInfo))
            {
                return;
            }

            var relInfo = (RelationInfo)DataContext;

            if (relInfo.IsSelected)
            {
                // SetResourceReference looks up EditedRowBrush as a dynamic resource rather than
                // reading a fixed brush once.
                _gridMainLayout.SetResourceReference(Panel.BackgroundProperty, "EditedRowBrush");
            }

            if (relInfo.Data is IEnumerable<UserToGroupRelationType>)
            {
                // Sorting by SortValue makes the icon order the same whatever order the collection
                // arrives in.
                foreach (var relationType in ((IEnumerable<UserToGroupRelationType>)relInfo.Data).OrderBy(i => i.SortValue()))
                {
                    var typeImage = ImagesCache.GetImage(relationType);
                    if (!_usedImagesIndex.Contains(typeImage))
                    {
                        AddImage(typeImage);
                        _usedImagesIndex.Add(typeImage);
                    }
                }

                // An empty collection shows the None icon instead of an empty cell. For example,
                // an empty list gives exactly one None image.
                if (_usedImagesIndex.Count == 0)
                {
                    var image = ImagesCache.GetImage(UserToGroupRelationType.None);
                    AddImage(image);
                    _usedImagesIndex.Add(image);
                }
            }
            else if (relInfo.Data is UserToGroupRelationType)
            {
                // A single type needs no duplicate check, so _usedImagesIndex is left empty.
                AddImage(ImagesCache.GetImage((UserToGroupRelationType)relInfo.Data));
            }
            else if (relInfo.Data is UserToGroupRelationError)
            {
                // The error text from the relation becomes the tooltip of the shared error icon.
                AddImage(ImagesCache.ErrorImage, ((UserToGroupRelationError)relInfo.Data).Error);
            }
        }


        private void AddImage(ImageSource source, string toolTip = null)
        {
            // Each icon is limited to 24 high by 56 wide.
            var image = new Image
            {
                MaxHeight = 24,
                MaxWidth = 56,
                Source = source,
                ToolTip = toolTip
            };

            _images.Children.Add(image);
        }


        internal static class ImagesCache
        {
            /// <summary>
            /// The dictionary is filled once, on first access, with six types. Because Lazy is
            /// created thread-safe, concurrent first calls still build it only once.
            /// </summary>
            private static readonly Lazy<ConcurrentDictionary<UserToGroupRelationType, BitmapImage>> _imagesDictionary =
                new Lazy<ConcurrentDictionary<UserToGroupRelationType, BitmapImage>>(() =>
                {
                    var dictionary = new ConcurrentDictionary<UserToGroupRelationType, BitmapImage>();

                    dictionary.TryAdd(UserToGroupRelationType.None, UserToGroupRelationTypeUIFormatter.ToImage(UserToGroupRelationType.None));
                    dictionary.TryAdd(UserToGroupRelationType.CodeCardDirect, UserToGroupRelationTypeUIFormatter.ToImage(UserToGroupRelationType.CodeCardDirect));
                    dictionary.TryAdd(UserToGroupRelationType.QrCode, UserToGroupRelationTypeUIFormatter.ToImage(UserToGroupRelationType.QrCode));
                    dictionary.TryAdd(UserToGroupRelationType.TemporaryCode, UserToGroupRelationTypeUIFormatter.ToImage(UserToGroupRelationType.TemporaryCode));

                    dictionary.TryAdd(UserToGroupRelationType.Direct, UserToGroupRelationTypeUIFormatter.ToImage(UserToGroupRelationType.Direct));
                    dictionary.TryAdd(UserToGroupRelationType.Group, UserToGroupRelationTypeUIFormatter.ToImage(UserToGroupRelationType.Group));
                    return dictionary;
                }, true);

            /// <summary>
            /// The error icon is loaded from the application's resources when the class is
            /// initialized. It is kept outside the dictionary, so GetImage never returns it.
            /// </summary>
            public static readonly BitmapImage ErrorImage = new BitmapImage(new Uri("pack://application:,,,/Resources/Images/UserInGroup_Error.png"));


            public static BitmapImage GetImage(UserToGroupRelationType type)
            {
                if (_imagesDictionary.Value.ContainsKey(type))
                {
                    return _imagesDictionary.Value[type];
                }
                // A type without an entry throws here. None of the callers above catch it, so the
                // exception leaves the DataContextChanged handler.
                throw new NotImplementedException(
                    string.Format("UserToGroupMultRelationDisplayControl. No any images are assigned with the relation type '{0}'",
                    type));
            }

        }
    }

}
