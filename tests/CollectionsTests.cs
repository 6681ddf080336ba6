using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using SyvaBex.Common;
using Xunit;

namespace SyvaBex.Tests
{
    public class CollectionsTests
    {
        /// <summary>
        /// Minimal DataObject for list tests; the XML hooks stay empty because these tests never
        /// serialise rows.
        /// </summary>
        public class Row : DataObject
        {
            public Row(string name, short rank) { Name = name; Rank = rank; }
            public string Name { get; set; }
            public short Rank { get; set; }
            public override void ReadFromXml(XmlElement e) { }
            public override void WriteToXml(XmlWriter writer, bool writeElement) { }
        }

        static Row[] Rows()
        {
            // Mixed-case names and ranks 1, 4 and 9, so case handling and comparisons of short
            // values both show in the results.
            return new[] { new Row("anna", 1), new Row("Bob", 4), new Row("alex", 9) };
        }

        /// <summary>
        /// Subscribes before any edit is made; the returned list keeps filling as events arrive.
        /// </summary>
        static List<ListChangedType> Events(IBindingList list)
        {
            List<ListChangedType> events = new List<ListChangedType>();
            list.ListChanged += (s, e) => events.Add(e.ListChangedType);
            return events;
        }

        static string Names(IEnumerable list)
        {
            return string.Join(",", list.Cast<Row>().Select(r => r.Name));
        }

        [Fact]
        public void NonGenericListEditsRaiseOneEventEach()
        {
            // Goes through the non-generic IList so each edit takes the interface path; every call
            // must raise exactly one event, and Clear raises Reset.
            IList list = new DataObjects<Row>();
            List<ListChangedType> events = Events((IBindingList)list);
            Row a = new Row("a", 1);
            list.Add(a);
            list.Insert(0, new Row("b", 2));
            list.Remove(a);
            list.RemoveAt(0);
            list.Clear();

            Assert.Equal(new[] { ListChangedType.ItemAdded, ListChangedType.ItemAdded, ListChangedType.ItemDeleted,
                ListChangedType.ItemDeleted, ListChangedType.Reset }, events.ToArray());
        }

        [Fact]
        public void EditsWhileFilteredSurviveRemovingTheFilter()
        {
            foreach (IBindingListView list in new IBindingListView[] { new DataObjects<Row>(Rows()), new ListEx<Row>(Rows()) })
            {
                // "Name=a" shows anna and alex, then amy once added; RemoveAt(0) removes anna.
                // Removing the filter must then show the edits made through the filtered view.
                list.Filter = "Name=a";
                list.Add(new Row("amy", 2));
                list.RemoveAt(0);
                list.RemoveFilter();
                Assert.Equal("Bob,alex,amy", Names(list));
            }
        }

        [Fact]
        public void ApplySortRaisesReset()
        {
            foreach (IBindingList list in new IBindingList[] { new DataObjects<Row>(Rows()), new ListEx<Row>(Rows()) })
            {
                List<ListChangedType> events = Events(list);
                // Bob comes first, so the comparison is not ordinal, where 'B' would sort below
                // lowercase letters. A sort raises a single Reset, not one event per moved item.
                list.ApplySort(TypeDescriptor.GetProperties(typeof(Row))["Name"], ListSortDirection.Descending);
                Assert.Equal("Bob,anna,alex", Names(list));
                Assert.Equal(new[] { ListChangedType.Reset }, events.ToArray());
            }
        }

        [Fact]
        public void FilterMatchesMixedCaseTextAndShortsFarFromTheValue()
        {
            DataObjects<Row> rows = new DataObjects<Row>(Rows());
            rows.Filter = "Name=Bo";
            Assert.Equal("Bob", Names(rows));
            foreach (IBindingListView list in new IBindingListView[] { new DataObjects<Row>(Rows()), new ListEx<Row>(Rows()) })
            {
                // Rank is a short; the bounds 5 and 2 match none of the ranks 1, 4 and 9, so only
                // the comparison decides which rows pass.
                list.Filter = "Rank<5";
                Assert.Equal("anna,Bob", Names(list));
                list.Filter = "Rank>2";
                Assert.Equal("Bob,alex", Names(list));
            }
        }

        [Fact]
        public void SettingAnItemHonoursReadOnlyAndRaisesItemChanged()
        {
            foreach (IList<Row> list in new IList<Row>[] { new DataObjects<Row>(Rows()), new ListEx<Row>(Rows()) })
            {
                List<ListChangedType> events = Events((IBindingList)list);
                // Replacing an item raises only ItemChanged, not a delete and an add.
                list[1] = new Row("bea", 3);
                Assert.Equal(new[] { ListChangedType.ItemChanged }, events.ToArray());
            }
            // The second argument makes the list read-only; the setter must throw and leave the
            // item in place.
            ListEx<Row> readOnly = new ListEx<Row>(Rows(), true);
            Assert.Throws<InvalidOperationException>(() => readOnly[0] = new Row("x", 0));
            Assert.Equal("anna", readOnly[0].Name);
        }
    }
}
