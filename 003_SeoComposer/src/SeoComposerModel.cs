/*
 * Computes on-page SEO figures for one page from node sets that the caller has already selected
 * from the parsed HTML, plus robots.txt and index results that are passed in ready-made. The
 * constructor does all the work: it normalises the keyword list, derives the site's host, then
 * fills keyword counts for the title, meta description, main body and h1/h2 headings, character
 * counts, image alt coverage, internal and external link lists, and Twitter, Facebook and Hatena
 * widget counts. The getters expose these figures afterwards and have no setters. Analysis
 * messages are attached later through SetAnalyzeMessages. fixCharacterNum measures the main body's
 * text length without script bodies and comments.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using HtmlAgilityPack;
using System.Text.RegularExpressions;

namespace SeoComposer
{
    /// <summary>
    /// Immutable after construction apart from the result list, so one instance holds one page
    /// analysed against one keyword set.
    /// </summary>
    public class SeoComposerModel
    {
        /// <summary>
        /// Kept as given and only handed back through HtmlTxt; the analysis reads the node
        /// collections, not this text.
        /// </summary>
        private string htmlText;
        private String[] keywords;
        private string url;
        /// <summary>
        /// Lower-cased host (and port, if the URL has a non-default one) of url, used to sort links
        /// into internal and external; empty when url could not be parsed.
        /// </summary>
        private string urlInSite;
        private HtmlDocument htmlDoc;
        /// <summary>
        /// Stays Normal unless an attribute on the first main node carries one of the template
        /// markers checked in the constructor.
        /// </summary>
        private AnalyzeType aType;
        /// <summary>
        /// Null until SetAnalyzeMessages is called.
        /// </summary>
        private List<AnalyzeMessages> result;

        //title tag
        private string title;
        /// <summary>
        /// Has one entry per keyword, zero counts included, once a title node exists; stays empty
        /// when there is none.
        /// </summary>
        private Dictionary<String, int> titleKeywordNum;
        /// <summary>
        /// Whole-number counts held as doubles; all three character counts stay 0 when their
        /// section is missing.
        /// </summary>
        private double titleCharacterNum;
		//number of title tags
		private int haveTitleTag;

        //meta description
        private string metaDescription;
		private int metaTagNum;
        /// <summary>
        /// Unlike the title and main dictionaries, this one ignores case and holds only the
        /// keywords actually found in the description, so a missing keyword has no key at all
        /// rather than a 0.
        /// </summary>
        private Dictionary<String, int> metaKeywordNum;
        private double metaCharacterNum;

        //main body
        private double mainCharacterNum;
        private Dictionary<String, int> mainKeywordNum;
        private int mainImageNum;
        private int mainImageAltNum;
        /// <summary>
        /// Each entry is { source line number, src } for an image without usable alt text. Stays
        /// null when no such image has a src, so readers must check for null.
        /// </summary>
        private List<string[]> mainImageRowData;
        private string mainBody;

        //h tag
        private int headingTagNum;
        private Dictionary<String, int> headingKeywordNum;
        private List<String> heading1List;
        private List<String> heading2List;

        //link
        private List<String> linkInList;
        /// <summary>
        /// Absolute http or https links whose href does not contain urlInSite.
        /// </summary>
        private List<String> linkOutList;
        //affiliation
        private int haveHatena;
        /// <summary>
        /// These are occurrence counts, not flags: one element can raise a count more than once,
        /// and several widgets add up.
        /// </summary>
        private int haveFB;
        private int haveTwitter;

        //robots.txt
        int existsRobotTxt;
        /// <summary>
        /// The robots.txt and index fields are stored exactly as passed; nothing in this class
        /// computes them.
        /// </summary>
        string existsRobotTxtMessage;
        string existsRobotTxtTitle;

        //index
        int indexNum;
        string indexNumText;
        string indexNumTitle;

        public string Title { get { return title; } }
        public Dictionary<String, int> TitleKeywordNum { get { return titleKeywordNum; } }
        public string URL { get { return url; } }
        public string[] Keywords { get { return keywords; } }
        public HtmlDocument HtmlDoc { get { return htmlDoc; } }
        public List<AnalyzeMessages> Result { get { return result; } }
        public string HtmlTxt { get { return htmlText; } }
        public AnalyzeType AType { get { return aType; } }
        public double TitleCharacterNum { get { return titleCharacterNum; } }
        public string MetaDescription { get { return metaDescription; } }
        public int MetaTagNum { get { return metaTagNum; } }
        //number of title tags
        public int HaveTitleTag { get { return haveTitleTag; } }
        public Dictionary<String, int> MetaKeywordNum { get { return metaKeywordNum; } }
        public double MetaCharacterNum { get { return metaCharacterNum; } }
        public double MainCharacterNum { get { return mainCharacterNum; } }
        public Dictionary<String, int> MainKeywordNum { get { return mainKeywordNum; } }
        public int MainImageNum { get { return mainImageNum; } }
        public int MainImageAltNum { get { return mainImageAltNum; } }
        public List<string[]> MainImageRowData { get { return mainImageRowData; } }
        public string MainBody { get { return mainBody; } }
        public List<String> Heading1List { get { return heading1List; } }
        public List<String> Heading2List { get { return heading2List; } }
        public int HeadingTagNum { get { return headingTagNum; } }
        public Dictionary<String, int> HeadingKeywordNum { get { return headingKeywordNum; } }
        public List<String> LinkInList { get { return linkInList; } }
        public List<String> LinkOutList { get { return linkOutList; } }
        public int HaveHatena { get { return haveHatena; } }
        public int HaveFB { get { return haveFB; } }
        public int HaveTwitter { get { return haveTwitter; } }
        public int ExistsRobotTxt { get { return existsRobotTxt; } }
        public string ExistsRobotTxtMessage { get { return existsRobotTxtMessage; } }
        public string ExistsRobotTxtTitle { get { return existsRobotTxtTitle; } }
        public int IndexNum { get { return indexNum; } }
        public string IndexNumText { get { return indexNumText; } }
        public string IndexNumTitle { get { return indexNumTitle; } }

        /// <summary>
        /// keyword must not be null, since it is used at once. Every node collection may be null or
        /// empty, and the matching figures then keep their defaults: empty strings, 0 and empty
        /// dictionaries or lists.
        /// </summary>
        public SeoComposerModel(string htmlText,
            string keyword, string url, HtmlDocument htmlDoc,
            HtmlNodeCollection titleNodes, HtmlNodeCollection metaDescriptionNodes,
            HtmlNodeCollection mainNodes, HtmlNodeCollection imageNodes,
            HtmlNodeCollection header1Nodes, HtmlNodeCollection header2Nodes,
            HtmlNodeCollection linkNodes, HtmlNodeCollection iframeSrcNodes, HtmlNodeCollection fbPluginConnectSrc,
            int existsRobotTxt, string existsRobotTxtMessage, string existsRobotTxtTitle,
            int indexNum, string indexNumMessage, string indexNumTitle)
        {
            headingTagNum = 0;
            mainImageNum = 0;
            mainImageAltNum = 0;

            this.htmlText = htmlText;

            // The full-width (ideographic) space is turned into an ASCII space so that both kinds
            // of space separate keywords.
            keyword = keyword.Replace("　", " ");

            // Default template type; the attribute scan on the main node may change it.
            aType = AnalyzeType.Normal;
            
            // Empty entries are dropped, so "a  b" gives { "a", "b" }.
            string[] keywordSource = keyword.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        
            //重複排除
            List<string> tmpList = new List<string>();
            // Deduplication is case-sensitive and keeps first-seen order, so "seo SEO seo" gives {
            // "seo", "SEO" }.
            foreach (string item in keywordSource)
            {
                if (!tmpList.Contains(item))
                {
                    tmpList.Add(item);
                }
            }
            keywords = tmpList.ToArray();
            
            this.url = url;
            this.htmlDoc = htmlDoc;
            title = "";
            metaDescription = "";
            mainBody = "";

            try
            {
                if (!this.url.ToLower().StartsWith("http://") && !this.url.ToLower().StartsWith("https://") )
                {
                    this.url = "http://" + this.url;
                }

                Uri getUrlAuthority = new Uri(this.url);
                
                urlInSite = getUrlAuthority.Authority.ToLower();
            }
            catch
            {
                // A null or unparsable url lands here. With an empty urlInSite, every href
                // contains "", so every link later goes to linkInList.
                urlInSite = "";
            }

            if (titleKeywordNum != null)
            {
                titleKeywordNum.Clear();
                titleKeywordNum = null;
            }
            titleKeywordNum = new Dictionary<String, int>();

            if (titleNodes != null && titleNodes.Count > 0)
            {
				// The count covers all title tags, but only the first one supplies the title text,
				// the keyword counts and the length.
				this.haveTitleTag = titleNodes.Count;				
				title = titleNodes[0].InnerText;


                foreach (string keyNum in Keywords)
                {
                    if (!titleKeywordNum.ContainsKey(keyNum))
                    {
                        titleKeywordNum.Add(
                            keyNum,
                            Utility.SearchKeywordNumber(keyNum, titleNodes[0].InnerText, true)
                        );
                    }
                    else
                    {
                        titleKeywordNum[keyNum] += Utility.SearchKeywordNumber(keyNum, titleNodes[0].InnerText, true);
                    }
                }

                // Raw InnerText length, so whitespace and entity text inside the title count as
                // characters.
                titleCharacterNum = titleNodes[0].InnerText.Length;
            }

            if (metaKeywordNum != null)
            {
                metaKeywordNum.Clear();
                metaKeywordNum = null;
            }
            // Case-insensitive keys mean that keywords differing only in case share one entry.
            metaKeywordNum = new Dictionary<String, int>(StringComparer.OrdinalIgnoreCase);

            if (metaDescriptionNodes != null && metaDescriptionNodes.Count > 0)
            {
				// If the first node has no content attribute, reading Value throws and the
				// exception is swallowed here. metaTagNum keeps the tag count, while
				// metaDescription stays "" and metaCharacterNum stays 0.
				try
				{
                //number of meta description tags
                metaTagNum = metaDescriptionNodes.Count;				
				metaDescription = metaDescriptionNodes[0].Attributes["content"].Value;

                foreach (string keyNum in Keywords)
                {
                    bool isDuplicate = false;
                    // This lookup ignores case, and so do the dictionary's keys, so the += below
                    // adds to the entry of a keyword that differs only in case.
                    foreach (KeyValuePair<String, int> dic in metaKeywordNum)
                    {
                        if (dic.Key.ToLower().Equals(keyNum.ToLower()))
                        {
                            //key duplicate
                            isDuplicate = true;
                            break;
                        }
                    }
                    if (!isDuplicate)
                    {
                        // The substring test ignores case, and only a keyword that passes it gets
                        // an entry, with the count from SearchKeywordNumber.
                        if (metaDescription.ToLower().Contains(keyNum.ToLower()))
                        {
                            metaKeywordNum.Add(
                                keyNum,
                                Utility.SearchKeywordNumber(keyNum, metaDescriptionNodes[0].Attributes["content"].Value, true)
                            );
                        }
                    }
                    else
                    {
                        if (metaDescription.ToLower().Contains(keyNum.ToLower()))
                        {
                            int keyCounter = Utility.SearchKeywordNumber(keyNum, metaDescriptionNodes[0].Attributes["content"].Value, true);
                            metaKeywordNum[keyNum] += keyCounter;
                        }
                    }                    
                }
                    

                    // The raw attribute length, with no whitespace trimming or script handling.
                    metaCharacterNum = metaDescription.Length;
				} catch { }
            }

            if (mainKeywordNum != null)
            {
                mainKeywordNum.Clear();
                mainKeywordNum = null;
            }
            mainKeywordNum = new Dictionary<String, int>();
            
            if (mainNodes != null && mainNodes.Count > 0)
            {
                // Only the first main node is analysed; any further matches are ignored.
                mainBody = mainNodes[0].InnerText;

                foreach (string keyNum in Keywords)
                {
                    // Unlike the meta section, a keyword that matches an earlier one apart from
                    // case is skipped entirely rather than added to that entry. So with keywords {
                    // "seo", "SEO" }, only the "seo" count is kept.
                    bool isDuplicate = false;
                    foreach (KeyValuePair<String, int> dic in mainKeywordNum)
                    {
                        if (dic.Key.ToLower().Equals(keyNum.ToLower()))
                        {
                            //key duplicate
                            isDuplicate = true;
                            break;
                        }
                    }
                    if (!isDuplicate)
                    {
                        mainKeywordNum.Add(
                            keyNum,
                            Utility.SearchKeywordNumber(keyNum, mainNodes[0].InnerText, true)
                        );
                    }
                    
                }

                // Uses fixCharacterNum rather than InnerText.Length, so script bodies, comments,
                // tabs and newlines do not count.
                mainCharacterNum = fixCharacterNum(mainNodes[0]);

                if (mainNodes.Count > 0)
                {
                    HtmlAttributeCollection ac = mainNodes[0].Attributes;
                    // Every attribute value of the first main node is checked, and a later match
                    // overwrites an earlier one, so the last matching attribute decides aType.
                    foreach (HtmlAttribute attr in ac)
                    {
                        string keyVal = attr.Value;
                        if (keyVal.Contains("hpb-template-"))
                        {
                            aType = AnalyzeType.Classic;
                        }
                        else if (keyVal.Contains("hpb-wp-"))
                        {
                            aType = AnalyzeType.ClassicWP;
                        }
                        else if (keyVal.Contains("hpb-sp-"))
                        {
                            aType = AnalyzeType.SP;
                        }
                        else if (keyVal.Contains("hpb-spw-"))
                        {
                            aType = AnalyzeType.SPWP;
                        }
                    }
                }

            }


            if (imageNodes != null && imageNodes.Count > 0)
            {
                // All image nodes count toward the total, whether or not they sit inside the main
                // body.
                mainImageNum = imageNodes.Count;

                foreach (HtmlNode image in imageNodes)
                {
                    // alt="" counts as missing, but an alt made only of spaces counts as present.
                    // An image with no alt and no src is counted in neither the alt total nor the
                    // row data.
                    if(image.Attributes["alt"] != null && image.Attributes["alt"].Value != "")
                    { 
                        mainImageAltNum++;
                    } 
                    else 
                    {
                        if (mainImageRowData == null)
                        { 
                            mainImageRowData = new List<string[]>(); 
                        }
                        if (image.Attributes.Contains("src"))
                        {
                            // Line is the image's line number in the parsed source, stored as text
                            // beside the src.
                            string[] src = new string[] { image.Line.ToString(), image.Attributes["src"].Value.ToString() };
                            mainImageRowData.Add(src);
                        }
                    }
                }
            }


            if (headingKeywordNum != null)
            {
                headingKeywordNum.Clear();
                headingKeywordNum = null;
            }
            headingKeywordNum = new Dictionary<String, int>();

            if (heading1List != null)
            {
                heading1List.Clear();
               
            }
            heading1List = new List<String>();

            if (heading2List != null)
            {
                heading2List.Clear();
               
            }
            heading2List = new List<String>();

            if (header1Nodes != null && header1Nodes.Count > 0)
            {
                // headingTagNum sums the h1 and h2 counts. For example, two h1 and three h2 tags
                // give 5.
                headingTagNum += header1Nodes.Count;

                foreach (HtmlNode header1Node in header1Nodes)
                {
                   
                    // The count for each keyword accumulates over every h1 and then every h2. A
                    // keyword that appears once in one h1 and twice in one h2 ends at 3.
                    foreach (string keyWord in keywords)
                    {
                        int num = 0;
                        if (!headingKeywordNum.ContainsKey(keyWord))
                        {
                            headingKeywordNum.Add(keyWord, 0);
                            num = headingKeywordNum[keyWord];
                        }
                        else
                        {
                            num = headingKeywordNum[keyWord];
                        }
                        num += Utility.SearchKeywordNumber(keyWord, header1Node.InnerText, true);
                        headingKeywordNum[keyWord] = num;
                    }

                    // The raw InnerText is kept, whitespace included, in document order.
                    heading1List.Add(header1Node.InnerText);
                }
            }

            if (header2Nodes != null && header2Nodes.Count > 0)
            {
                headingTagNum += header2Nodes.Count;

                foreach (HtmlNode header2Node in header2Nodes)
                {
                   
                    foreach (string keyWord in keywords)
                    {
                        int num = 0;
                        if (!headingKeywordNum.ContainsKey(keyWord))
                        {
                            headingKeywordNum.Add(keyWord, 0);
                            num = headingKeywordNum[keyWord];
                        }
                        else
                        {
                            num = headingKeywordNum[keyWord];
                        }
                        num += Utility.SearchKeywordNumber(keyWord, header2Node.InnerText, true);
                        headingKeywordNum[keyWord] = num;
                    }

                    heading2List.Add(header2Node.InnerText);
                }
            }

            if (linkInList != null)
            {
                linkInList.Clear();
            }
			linkInList = new List<String>();

            if (linkOutList != null)
            {
                linkOutList.Clear();
            }
			linkOutList = new List<String>();

			if (linkNodes != null && linkNodes.Count > 0)
            {

				foreach (HtmlNode linkNode in linkNodes)
                {
					// Twitter class names must equal the whole class value, so
					// "twitter-share-button extra" does not match. The Hatena follow check uses
					// Contains instead.
					if (linkNode.Attributes.Contains("class"))
					{
						string keyVal = linkNode.Attributes["class"].Value;
						if (keyVal.Equals("twitter-mention-button") ||
							keyVal.Equals("twitter-follow-button") ||
							keyVal.Equals("twitter-share-button") ||
							keyVal.Equals("twitter-hashtag-button") ||
							keyVal.Equals("twitter-timeline"))
						{
							haveTwitter++;
						}

						if (keyVal.Equals("hatena-bookmark-button") ||
							keyVal.Contains("hatena-follow-button"))
						{
							haveHatena++;
						}
					}

					if (linkNode.Attributes.Contains("id"))
					{
						string keyVal = linkNode.Attributes["id"].Value;
						if (keyVal.Equals("fb-root"))
						{
							haveFB++;
						}
					}

					if (linkNode.Attributes.Contains("href"))
					{
						string keyVal = linkNode.Attributes["href"].Value;
						// A node with a Twitter button class and a tweet-intent href raises
						// haveTwitter twice.
						if (keyVal.StartsWith("https://twitter.com/intent/tweet"))
						{
							haveTwitter++;
						}
					}

					// The branch order decides the list. Any href that contains the site's host,
					// even inside another site's query string, is internal. Other absolute http or
					// https hrefs are external. mailto:, fragment-only and "javascript:d"-prefixed
					// hrefs are dropped. Everything left, such as "/about", is internal. Unlike
					// the checks above, href is read here without a guard, so linkNodes must
					// contain only elements that carry href.
					if (linkNode.Attributes["href"].Value.ToLower().Contains(urlInSite))
					{
						linkInList.Add(linkNode.Attributes["href"].Value);
					}
					else if (linkNode.Attributes["href"].Value.ToLower().Contains("http://") ||
							linkNode.Attributes["href"].Value.ToLower().Contains("https://"))
					{
						linkOutList.Add(linkNode.Attributes["href"].Value);
					}
					else if (linkNode.Attributes["href"].Value.ToLower().IndexOf("mailto:") == 0 ||
							linkNode.Attributes["href"].Value.IndexOf("#") == 0 ||
							linkNode.Attributes["href"].Value.ToLower().IndexOf("javascript:d") == 0)
					{
						//ignore
					}
					else
					{
						linkInList.Add(linkNode.Attributes["href"].Value);
					}
                }
            }

			if (iframeSrcNodes != null && iframeSrcNodes.Count > 0)
			{
				foreach (HtmlNode iframeNode in iframeSrcNodes)
				{
					if (iframeNode.Attributes.Contains("src"))
					{
						string keyVal = iframeNode.Attributes["src"].Value;
						// One iframe can raise both the Facebook and Twitter counts if its src
						// contains both strings.
						if (keyVal.Contains("www.facebook.com/plugins"))
						{
							haveFB++;
						}
						if (keyVal.Contains("twitter.com"))
						{
							haveTwitter++;
						}
					}

					if (iframeNode.Attributes.Contains("class"))
					{
						string keyVal = iframeNode.Attributes["class"].Value;
						if (keyVal.Contains("hatena-bookmark-button-frame"))
						{
							haveHatena++;
						}
					}
				}
			}

			if (fbPluginConnectSrc != null && fbPluginConnectSrc.Count > 0)
			{
				foreach (HtmlNode connectSrcNode in fbPluginConnectSrc)
				{
					// class is read without a guard, so every node in this collection must carry a
					// class attribute. The value must equal one of the names below exactly.
					string keyVal = connectSrcNode.Attributes["class"].Value;

					if (keyVal.Equals("fb-like") ||
						keyVal.Equals("fb-like-box") ||
						keyVal.Equals("fb-share") ||
						keyVal.Equals("fb-share-button") ||
						keyVal.Equals("fb-send") ||
						keyVal.Equals("fb-page"))
					{
						haveFB++;
					}
				}
			}

            // Passed straight through for display; the constructor does not check them.
            this.existsRobotTxt = existsRobotTxt;
            this.existsRobotTxtMessage = existsRobotTxtMessage;
            this.existsRobotTxtTitle = existsRobotTxtTitle;

            this.indexNum = indexNum;
            this.indexNumText = indexNumMessage;
            this.indexNumTitle = indexNumTitle;

        }    

        /// <summary>
        /// Replacing the list clears the previous one first, so any caller still holding the old
        /// reference sees it emptied. Setting the list the model already holds keeps it.
        /// </summary>
        public void SetAnalyzeMessages(List<AnalyzeMessages> result)
        {
            if (this.result != null && this.result != result)
            {
                this.result.Clear();
                this.result = null;
            }
            // Passing null also counts as replacing, so the held list is emptied and dropped.
            this.result = result;
        }

        /*
         * htmlの中のストリプト計算できない文字数の計算
         * scriptを取り除く
         */

        private int fixCharacterNum(HtmlNode node)
        {
            //取得mainHtml的文字串

            string returnStr = node.InnerText; //innerTextが正常な文字の数がわかる、元HTMLがinnerTextの中のscript分類分別
            // Splits at each "</script>" written in this exact case, so each piece ends with at
            // most one script's opening tag and body.
            string[] innerHtmlScriptSplit = Regex.Split(node.InnerHtml,"<\\/script\\>");
            foreach(string innerHtmlScriptSplitStr in innerHtmlScriptSplit)   {
                try {
                    // Because Regex.Split also returns the captured group, a piece "Hi<script
                    // type=x>var a;" gives { "Hi", "type=x", "var a;" }. A bare "<script>" still
                    // matches, since "t" is optional and the group then captures "t". Either way,
                    // index 2 is the script body.
                    string[] scriptParts = Regex.Split(innerHtmlScriptSplitStr, "<script?[\\s]?([^<>]+)\\>");
                    if (scriptParts.Count() >= 3)
                    {
                        // Every occurrence of the body text is removed from returnStr, including
                        // identical text outside the script. An empty body, as in "<script
                        // src=x></script>", makes Replace throw, and the catch skips that piece.
                        returnStr = returnStr.Replace(scriptParts[2], "");
                    }
                }
                catch (Exception ex) { }
                
            }

            //!--.....-- を取り除く
            //取得mainHtml的文字串
            string[] innerHtmlCommentSplit = Regex.Split(node.InnerHtml, "-->");
            // Each piece split at "-->" holds at most one comment's end, and splitting it at
            // "<!--" leaves the comment body at index 1.
            foreach (string innerHtmlCommentSplitStr in innerHtmlCommentSplit)
            {
                try
                {
                    string[] commentParts = Regex.Split(innerHtmlCommentSplitStr, "<!--");
                    if (commentParts.Count() >= 2)
                    {
                        // The markers are re-added so that only the full "<!--body-->" text is
                        // removed; an empty comment removes "<!---->".
                        returnStr = returnStr.Replace("<!--" + commentParts[1] + "-->","");
                    }
                }
                catch (Exception ex) { }

            }

            // Only tabs and line feeds are stripped; spaces and carriage returns still count. For
            // example, "a\r\n\tb" measures 3.
            returnStr = returnStr.Replace("\t", "");
            returnStr = returnStr.Replace("\n", "");

            // The caller stores this int in the double mainCharacterNum.
            return returnStr.Length;
        }
    }
}
