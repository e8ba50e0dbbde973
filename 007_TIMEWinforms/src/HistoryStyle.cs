namespace TIME.Winforms
{
    /// <summary>
    /// Where RecentHistory puts its items: Inline, right after its menu item in the parent menu,
    /// or SubMenu, as the items of its menu item.
    /// </summary>
    public enum HistoryStyle
    {
        Inline,
        SubMenu
    }
}
