namespace SeoComposer {
    /// <summary>
    /// 解析と最適化で利用しているメッセージ一覧
    /// </summary>
    public static class AnalyzeMessage {

        #region タイトルの解析と最適化
        /// <summary>
        /// タイトルの解析
        /// </summary>
        public const string TitleOptimisation = "タイトルの最適化";

        /// <summary>
        /// タグなし
        /// </summary>
        public const string TitleSetTag = "タイトルタグをセットしてください。";

        /// <summary>
        /// キーワードセット
        /// </summary>
        public const string TitleSetKeyword = "タイトルにキーワード[{0}]を１つ設定してください。";

        /// <summary>
        /// 推奨文字数
        /// </summary>
        public const string TitleSetCharNum = "タイトルの文字数は{0}～{1}文字を目安に設定してください。";

        /// <summary>
        /// 最適化のポイント
        /// </summary>
        public const string TitleFixPoint = "タイトルタグはウェブサイトを検索エンジン経由で調べる際に利用されますので、ウェブサイトに訪れるユーザーはタイトルを見て判断します。ウェブサイトに来てもらいたくなるような魅力的なタイトルを記載するように心がけましょう。";

        /// <summary>
        /// 解説URL
        /// </summary>
        public const string TitleFixURL = "http://help.example/help/title-seo.html";
        #endregion

        #region メタデリスクリプションの解析と最適化
        /// <summary>
        /// メタディスクリプションの最適化
        /// </summary>
        public const string MetaOptimisation = "メタディスクリプションの最適化";

        /// <summary>
        /// メタセット
        /// </summary>
        public const string MetaSetTag = "メタディスクリプションタグをセットしてください。";

        /// <summary>
        /// キーワードセット
        /// </summary>
        public const string MetaSetKeyword = "メタディスクリプションにキーワード[{2}]を{0}～{1}つ設定してください。";

        /// <summary>
        /// 推奨文字数
        /// </summary>
        public const string MetaSetCharNum = "メタディスクリプションの文字数は{0}～{1}字を目安に設定してください。";

        /// <summary>
        /// 最適化のポイント
        /// </summary>
        public const string MetaFixPoint = "メタディスクリプションはタイトルと共に検索エンジン結果画面にウェブサイトの説明として表示される大事な項目です。ページ内の内容を120文字程度でわかりやすく要約して記載してください。";

        /// <summary>
        /// 解説URL
        /// </summary>
        public const string MetaFixURL = "http://help.example/help/description-seo.html";
        #endregion

        #region 本文の解析と最適化
        /// <summary>
        /// 本文の最適化
        /// </summary>
        public const string BodyOptimisation = "本文の最適化";

        /// <summary>
        /// キーワードセット
        /// </summary>
        public const string BodySetKeyword = "本文のテキストには、最低{0}つ以上キーワード[{1}]が含まれるように内容を構成してください。";

        /// <summary>
        /// 推奨文字数
        /// </summary>
        public const string BodySetCharNum = "本文のテキスト量は{0}文字以上を目安に内容を構成してください";

        /// <summary>
        /// 最適化のポイント
        /// </summary>
        public const string BodyFixPoint = "検索エンジンは現在ページの内容を理解してコンテンツの質を評価をしています。訪問者の目線で、ページの内容にオリジナリティがあること、競合サイトよりも情報が多いことなどを心がけてページを作成してください。";

        /// <summary>
        /// 解説ページ
        /// </summary>
        public const string BodyFixURL = "http://help.example/help/content-volume.html";
        #endregion

        #region 画像最適化
        /// <summary>
        /// 画像最適化
        /// </summary>
        public const string ImageOptimisation = "画像のalt属性";
        /// <summary>
        /// 画像なし
        /// </summary>
        public const string ImageSetImage = "画像がありません、ページ内のコンテンツを説明する画像を挿入してください。";

        /// <summary>
        /// alt属性にキーワードをセット
        /// </summary>
        public const string ImageSetAlt = "画像にはalt属性を設定して画像の説明を追加してください。";

        /// <summary>
        /// 最適化のポイント
        /// </summary>
        public const string ImageFixPoint = "alt属性は画像の内容を説明する文章を設定してください。アイコンやマーカーなど意味を持たない画像にはalt=\"\"で空の値を設定してください。";

        /// <summary>
        /// 解説ページ
        /// </summary>
        public const string ImageFixURL = "http://help.example/help/alt-attribute.html";

        #endregion

        #region 見出し最適化
        /// <summary>
        /// 見出し最適化
        /// </summary>
        public const string HeadingOptimisation = "見出し(H1/H2)の最適化";

        /// <summary>
        /// 見出し必要数
        /// </summary>
        public const string HeadingSetTag = "見出しタグ(H1,H2)はページ内に{0}個以上含まれるように内容を構成してください。";

        /// <summary>
        /// 見出しに含めるキーワード
        /// </summary>
        public const string HeadingSetKeyword = "見出しタグ(H1,H2)には、キーワード[{2}]を{0}～{1}個含むような構成にしてください。";

        /// <summary>
        /// 最適化のポイント
        /// </summary>
        public const string HeadingFixPoint = "見出しは書かれている文章を訪問者にわかりやすくまとめて伝える役割のほか、検索エンジンにとって文章のブロックをどのような内容が書かれているか判断するのに利用されます。そのため、文章の内容に沿ってキーワードを含む形で作成してください。";

        /// <summary>
        /// 解説ページ
        /// </summary>
        public const string HeadingFixURL = "http://help.example/help/heading-tag.html";

        #endregion

        #region ソーシャルボタン最適化
        /// <summary>
        /// ソーシャルボタン最適化
        /// </summary>
        public const string SocialOptimisation = "ソーシャルの最適化";

        /// <summary>
        /// FBボタン設置
        /// </summary>
        public const string SocialSetFB = "facebookボタンを設定してください";

        /// <summary>
        /// TWボタン設置
        /// </summary>
        public const string SocialSetTW = "twitterボタンを設定してください";

        /// <summary>
        /// はてなボタン設置
        /// </summary>
        public const string SocialSetHatena = "はてなボタンを設定してください";

        /// <summary>
        /// 最適化のポイント
        /// </summary>
        public const string SocialFixPoint = "ソーシャルネットワーク(SNS)は直接SEOに効果はありませんが、SNS上でページが拡散されることで、派生的に多くのウェブサイトからリンクが貼られるなどの効果が望めます。SNSで拡散しやすい・されやすいタイトル作りや記事の書き方などを意識しながらページ作りを行ってください。";

        /// <summary>
        /// 解説ページ
        /// </summary>
        public const string SocialFixURL = "http://help.example/help/sns.html";
        #endregion

        #region リンク最適化
        /// <summary>
        /// リンク最適化
        /// </summary>
        public const string LinkOptimisation = "リンクの最適化";

        /// <summary>
        /// 内部リンク
        /// </summary>
        public const string LinkSetIn = "ページ内から内部へのリンクの数は{0}～{1}個を目安に設置してください。";

        /// <summary>
        /// 外部リンク
        /// </summary>
        public const string LinkSetOut = "ページ内から外部へのリンクの数は{0}個以内を目安に設置してください。";

        /// <summary>
        /// 最適化のポイント
        /// </summary>
        public const string LinkFixPoint = "ページに設置されているサイト内へのリンクは内部リンク構造を強化するため重要な要素になります。ページのコンテンツに関連のある場合、関連のあるキーワードを含む形で対象のページへリンクを貼ってください。またサイト外へのリンクは数が多すぎる場合は、見直しましょう。";

        /// <summary>
        /// 解説ページ
        /// </summary>
        public const string LinkFixURL = "http://help.example/help/outbound-link.html";
        #endregion

        #region その他
        /// <summary>
        /// ロボットディレクティブ最適化
        /// </summary>
        public const string OtherSeachEngineOptimisation = "検索エンジンのクロール設定";

        /// <summary>
        /// インデックス最適化
        /// </summary>
        public const string OtherIndexOptimisation = "インデックスの最適化";

        /// <summary>
        /// その他の最適化
        /// </summary>
        public const string OtherOptimisation = "その他の最適化";

        /// <summary>
        /// robots.txt
        /// </summary>
        public const string OtherSetRobotTxt = "robots.txtは、検索エンジンがサイト内を検索する際に検索させないディレクトリなどを指定するファイルです。Robots.txtを設置する場合は適切に設定を行いましょう。";

        /// <summary>
        /// インデックス数
        /// </summary>
        public const string OtherSetIndexNum = "サイト内のインデックス数は{0}ページ以上に設定してください。";

        /// <summary>
        /// 最適化のポイント
        /// </summary>
        public const string RobotsFixPoint = "robots.txtは、検索エンジンがサイト内を検索する際に検索させないディレクトリなどを指定するファイルです。適切な設定を行ってください。";

        /// <summary>
        /// 最適化のポイント
        /// </summary>
        public const string OtherFixPoint = "対策キーワードの競合サイトが多ければ多いほど、検索エンジンで上位表示するためにはページ内に記載されたコンテンツの質と共にページ数が求められます。対策キーワードに関連するページを継続的に増やしてください。";

        /// <summary>
        /// 解説ページ
        /// </summary>
        public const string RobotsFixURL = "http://help.example/help/crawler.html";
        /// <summary>
        /// Help link for the indexed page count advice; crawler settings keep their own link in
        /// RobotsFixURL above.
        /// </summary>
        public const string IndexFixURL = "http://help.example/help/index-page.html";
        #endregion
    }

    /// <summary>
    /// 解析基礎点 
    /// </summary>
    enum AnalyzeThreshold
    {
        #region タイトル
        /// <summary>
        /// -最適-文字数  推奨文字数下限
        /// </summary>
        TitleBestCharLowNum = 25,

        /// <summary>
        /// -最適-文字数  推奨文字数上限
        /// </summary>
        TitleBestCharHighNum = 32,

        /// <summary>
        /// -良い-文字数  推奨文字数下限
        /// </summary>
        TitleBetterCharLowNum = 17,

        /// <summary>
        /// -良い-文字数  推奨文字数上限
        /// </summary>
        TitleBetterCharHighNum = 49,

        /// <summary>
        /// -最適-キーワード  推奨下限
        /// </summary>
        TitleBestKeywordLowNum = 1,

        /// <summary>
        /// -最適-キーワード  推奨上限
        /// </summary>
        TitleBestKeywordHighNum = 1,

        /// <summary>
        /// -良い-キーワード  推奨以上
        /// </summary>
        TitleBetterKeywordMoreNum = 2,
        #endregion

        #region メタディスクリプション
        /// <summary>
        /// -最適-文字数  推奨文字数下限
        /// </summary>
        MetaBestCharLowNum = 80,

        /// <summary>
        /// -最適-文字数  推奨文字数上限
        /// </summary>
        MetaBestCharHighNum = 124,

        /// <summary>
        /// -良い-文字数  推奨文字数下限
        /// </summary>
        MetaBetterCharLowNum = 61,

        /// <summary>
        /// -良い-文字数  推奨文字数以上
        /// </summary>
        MetaBetterCharMoreNum = 125,

        /// <summary>
        /// -最適-キーワード  推奨下限
        /// </summary>
        MetaBestKeywordLowNum = 1,

        /// <summary>
        /// -最適-キーワード  推奨上限
        /// </summary>
        MetaBestKeywordHighNum = 2,

        /// <summary>
        /// -良い-キーワード  推奨以上
        /// </summary>
        MetaBetterKeywordMoreNum = 3,
        #endregion

        #region 本文
        /// <summary>
        /// -最適-文字数  推奨文字数以上
        /// </summary>
        BodyBestCharMoreNum = 2000,

        /// <summary>
        /// -良い-文字数  推奨文字数下限
        /// </summary>
        BodyBetterCharLowNum = 1000,

        /// <summary>
        /// -良い-文字数  推奨文字数上限
        /// </summary>
        BodyBetterCharHighNum = 2000,

        /// <summary>
        /// -最適-キーワード  推奨以上
        /// </summary>
        BodyBestKeywordMoreNum = 2,

        /// <summary>
        /// -良い-キーワード  推奨以上
        /// </summary>
        BodyBetterKeywordMoreNum = 1,

        #endregion

        #region 見出し

        /// <summary>
        /// -最適-見出し  推奨下限
        /// </summary>
        HeadingBestTagLowNum = 1,

        /// <summary>
        /// -良い-見出し  推奨上限
        /// </summary>
        HeadingBetterTagHighNum = 3,
        
        /// <summary>
        /// -最適-見出し  推奨以上
        /// </summary>
        HeadingBestTagMoreNum = 4,

        /// <summary>
        /// -最適-キーワード  推奨下限
        /// </summary>
        HeadingBestKeywordLowNum = 1,

        /// <summary>
        /// -最適-キーワード  推奨上限
        /// </summary>
        HeadingBestKeywordHighNum = 3,
        /// <summary>
        /// -良い-キーワード  推奨下限
        /// </summary>
        HeadingBetterKeywrdLowNum = 0,

        /// <summary>
        /// -良い-キーワード  推奨上限
        /// </summary>
        HeadingBetterKeywrdHighNum = 4,

        #endregion

        /// <summary>
        /// -最適-リンク  内部リンク数  推奨下限
        /// </summary>
        LinkBestInLowNum = 10,

        /// <summary>
        /// -最適-リンク  内部リンク数  推奨上限
        /// </summary>
        LinkBestInHighNum = 50,

        /// <summary>
        /// -良い-リンク   内部リンク数  推奨上限
        /// </summary>
        LinkBetterInHighNum = 100,

        /// <summary>
        /// -最適-リンク  外部リンク数  推奨下限
        /// </summary>
        LinkBestOutLowNum = 1,

        /// <summary>
        /// -最適-リンク　外部リンク数  推奨上限
        /// </summary>
        LinkBestOutHighNum = 20,

        /// <summary>
        /// -良い-リンク   外部リンク数  推奨上限
        /// </summary>
        LinkBetterOutHighNum = 99,

        /// <summary>
        /// -最適-インデックス　推奨以上
        /// </summary>
        OtherBestIndexMoreNum = 100
    }

    /// <summary>
    /// 解析タイプの指定
    /// </summary>
    public enum AnalyzeType {
        /// <summary>
        /// The tens digit does not always give the type family: ClassicV21 is a classic type but
        /// shares the 30s with the smartphone types. Compare with the members themselves rather
        /// than with a numeric range.
        /// </summary>
        Normal = 10,     //通常
        Classic = 21,    //クラシックタイプ
        ClassicWP = 22,  //クラシックwp対応 
        SP = 31,         //スマートフォンタイプ
        SPWP = 32,        //Smartフォンwp対応
        /// <summary>
        /// Set to 33, next after SPWP, not in the 20s with the other classic types.
        /// </summary>
        ClassicV21 = 33, //クラシックタイプ  ver21対応
        /// <summary>
        /// Set to 34, so a new member needs a value above 34 to keep the values unique.
        /// </summary>
        SPV21 = 34,      //SPタイプ  ver21対応
    }
}
