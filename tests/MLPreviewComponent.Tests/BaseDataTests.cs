/*
 * Exercises the shared collection type through ArrayOfString: moving items, reordering them by a
 * given list, and holding back change notifications. A second test loads localized strings from a
 * per-culture subfolder and replaces values only for the IDs that file lists.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using TELRIVIA.MLV5.Common;
using Xunit;

namespace MLPreviewComponent.Tests
{
    public class BaseDataTests
    {
        /// <summary>
        /// Builds the list through Add, so the items keep the order given.
        /// </summary>
        private static ArrayOfString Strings(params string[] items)
        {
            var list = new ArrayOfString();
            foreach (var item in items) list.Add(item);
            return list;
        }

        [Fact]
        public void CollectionMovesSortsAndHoldsBackNotifications()
        {
            var list = Strings("a", "b", "c");
            // Up fails on the first item, and Down fails on the last item or on one not in the
            // list. Only Up("b") moves anything, swapping it with "a".
            Assert.False(list.Up("a"));
            Assert.True(list.Up("b"));
            Assert.False(list.Down("c"));
            Assert.False(list.Down("x"));
            Assert.Equal(new[] { "b", "a", "c" }, list);

            Assert.True(list.Sort(new List<string> { "c", "a", "b" }, out string error));
            Assert.Equal(new[] { "c", "a", "b" }, list);
            // A list that does not match the collection's items is refused, with an error text
            // set.
            Assert.False(list.Sort(new List<string> { "x" }, out error));
            Assert.NotEmpty(error);

            var actions = new List<NotifyCollectionChangedAction>();
            list.CollectionChanged += (s, e) => actions.Add(e.Action);
            // Changes made while events are disabled raise nothing. Enabling with false stays
            // silent, while true raises a single Reset for the held-back removal; after that Add
            // raises as usual.
            list.DisableCollectionChangedEvent();
            list.Add("d");
            list.EnableCollectionChangedEvent(false);
            Assert.Empty(actions);
            list.DisableCollectionChangedEvent();
            list.Remove("d");
            list.EnableCollectionChangedEvent(true);
            list.Add("e");
            Assert.Equal(new List<NotifyCollectionChangedAction> { NotifyCollectionChangedAction.Reset, NotifyCollectionChangedAction.Add }, actions);
        }

        [Fact]
        public void LocalizeStringsLoadTheCultureFileAndReplaceKnownIds()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "ja-JP"));
            try
            {
                System.IO.File.WriteAllText(Path.Combine(folder, "ja-JP", "Lang.xml"),
                    "<LocalizeStrings><LocalizeString ID=\"Tax\">消費税</LocalizeString></LocalizeStrings>");

                // Load looks for folder/culture/file; when that file is absent it returns null and
                // reports the full path it tried.
                Assert.Null(LocalizeStrings.Load(folder, "en-US", "Lang.xml", out string missing));
                Assert.Equal(Path.Combine(folder, "en-US", "Lang.xml"), missing);
                LocalizeStrings strings = LocalizeStrings.Load(folder, "ja-JP", "Lang.xml", out _);

                var known = new LocalizeString { ID = "Tax", Value = "Tax" };
                var unknown = new LocalizeString { ID = "Other", Value = "Other" };
                // Localize replaces the value only for an ID the file holds and returns whether it
                // did; ToString gives the current value.
                Assert.True(strings.Localize(known));
                Assert.False(strings.Localize(unknown));
                Assert.Equal("消費税", known.ToString());
                Assert.Equal("Other", unknown.Value);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
