/*
 * Holds the shared enums for result categories, result levels and update decisions, plus a
 * delegate type for handlers that take string arguments.
 */
using System;

namespace SeoComposer {
    /// <summary>
    /// 解析結果のインデックス
    /// </summary>
    public enum Index {
        Title = 11,
        Meta = 21,
        Body = 31,
        Image = 41,
        Heading = 51,
        Social = 61,
        Link = 71,
        /// <summary>
        /// The three other-category entries share a 900 range, apart from the main categories
        /// spaced by ten.
        /// </summary>
        Other = 901,
        SearchEngine = 902,
        IndexNum = 903
    }

    /// <summary>
    /// 解析結果のレベルを表す数値
    /// </summary>
    public enum Level {
        Best = 1,
        Better = 2,
        Warning = 3,
        Fatal = 9
    }

    /// <summary>
    /// 引数を受け取るハンドラ
    /// </summary>
    internal delegate void SeoComposerHandler(string[] args);

    /// <summary>
    /// アップデートを実行するかどうか
    /// </summary>
    enum Update {
        Error  = -1,
        Fatal  = -9,
        None   = 0,
        Update = 1,
        Force  = 2
    }
}
