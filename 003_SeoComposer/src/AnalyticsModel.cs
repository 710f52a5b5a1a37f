namespace SeoComposer
{
    /// <summary>
    /// GMBの解析データ(MainWindowが一覧を持つだけで、メンバーは読まれない)
    /// </summary>
    public class AnalyticsModel
    {
    }
}
