using System;

namespace secSqlMng
{
    /// <summary>
    /// One entry of the Every, On and number combos: the text shown and the value the jobs use.
    /// </summary>
    class clsListItem
    {
        public string itemName = String.Empty;
        public int itemValue = 0;

        public override string ToString()
        {
            return itemName;
        }
    }
}
