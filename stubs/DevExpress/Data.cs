// Stand-in for DevExpress Data (sort order, selection events, filter criteria): plain .NET replacement.
using System;
using System.ComponentModel;

namespace DevExpress.Data
{
    /// <summary>Sort direction of a column.</summary>
    public enum ColumnSortOrder { None, Ascending, Descending }

    /// <summary>Arguments of a view's SelectionChanged event.</summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs() : this(CollectionChangeAction.Refresh, -2147483648) { }
        public SelectionChangedEventArgs(CollectionChangeAction action, int controllerRow)
        {
            Action = action; ControllerRow = controllerRow;
        }
        public CollectionChangeAction Action { get; private set; }
        public int ControllerRow { get; private set; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace DevExpress.Data.Filtering
{
    /// <summary>A filter expression, kept as its text in DataView.RowFilter syntax.</summary>
    public class CriteriaOperator
    {
        private readonly string sText;
        protected CriteriaOperator(string text) { sText = text ?? string.Empty; }
        public override string ToString() { return sText; }
    }

    /// <summary>Turns criteria into a DataView.RowFilter expression.</summary>
    public static class CriteriaToWhereClauseHelper
    {
        public static string GetDataSetWhere(CriteriaOperator criteria)
        {
            return ReferenceEquals(criteria, null) ? string.Empty : criteria.ToString();
        }
    }
}
