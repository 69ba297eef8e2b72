/*
 * Walks through a copy of the session's target list one by one, loads each target's page in the
 * embedded WebView2 browser and reads the listing's fields from page elements into a Lead. Targets
 * that show a not-found marker, lack a link or repeat an external id already in the results are
 * logged and dropped. Every other target is dropped too, but only after its lead is added to the
 * results, with the session saved and the menu form and progress bar updated. Between targets it
 * waits a random interval, then it stops the scrape, saves again and waits briefly for the
 * collected leads before showing a completion dialog.
 */
using Mapster;
using Newtonsoft.Json;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;
namespace Obsalin
{
    public partial class FrmBusinesslistComNg : FrmWithCallBack
    {
        /// <summary>
        /// Runs the whole detail pass for the current session; the Session flags and lists it reads
        /// and changes are shared with the rest of the form, so it expects Session.Targets to be
        /// filled and Session.IsProcessing to be true before it is awaited.
        /// </summary>
        public async Task GetDetail()
        {
            // Holds the last stage reached; the catch block writes it into the error log, so each
            // stage assignment below marks where a failure happened (the values jump, e.g. 3 to 5
            // and 16 to 19).
            int step = 0;
            Session.LastProcess = global::Module1.SERT("", 1753710391);
            // Keeps the URL of the last target visited so the browser can be sent back to it after
            // the loop ends.
            string lastUrl = "";
            try
            {
                // One progress tracker for the whole run; its total is fixed at the target count
                // taken here and is not updated when targets are removed later.
                ScrapeProgress progress = new ScrapeProgress();
                progress.Form = this;
                step = 1;
                int index = 0;
                progress.Total = Session.Targets.Count;
                // The progress bar is shown through Invoke so the UI work runs on the form's
                // thread even though this method is async.
                Invoke(new Action(progress.ShowProgressBar));
                step = 2;
                // The loop works on a snapshot because Session.Targets is shrunk with RemoveAll
                // inside the loop, and changing a list while it is being enumerated with foreach
                // throws.
                List<LeadTarget> list = Session.Targets.ToList();
                foreach (LeadTarget target in list)
                {
                    LeadProcessor processor = new LeadProcessor();
                    // A stop request is honoured at the start of each target; returning here skips
                    // StopScrape, the final save and the completion dialog at the bottom.
                    if (!Session.IsProcessing)
                    {
                        return;
                    }
                    step = 3;
                    // Mapster copies the target's matching properties into a new Lead, which is
                    // filled in step by step below and becomes the record stored in the results.
                    processor.Dt = target.Adapt<Lead>();
                    index = index + 1;
                    lastUrl = processor.Dt.Url;
                    // Builds a progress line from the localized label, the 1-based position, the
                    // starting total and the lead's name, e.g. the third of 40 targets gives index
                    // 3 and total 40.
                    string detail = string.Format(global::Module1.SERT("ꛏꚄꛉꚔꚜꛏꚅꛉꚛꛏꚆꛉꚝꚔꚎꚔꛏꚇꛉ", 784705204), BaseConfig<TranslationTexts>.Current.GetDetail, index, progress.Total, processor.Dt.Name);
                    AddLog(detail, global::Module1.SERT("캣캄캌캅", 1696124650), true);
                    // Waits up to 30000 ms for the page to load, then pauses another 500 ms before
                    // reading elements.
                    await Browser.NavigateAndWaitAsync(processor.Dt.Url, 30000);
                    await Task.Delay(500);
                    // Checked again after the navigation, because a stop can be requested while
                    // the page is loading.
                    if (!Session.IsProcessing)
                    {
                        return;
                    }
                    step = 5;
                    // A match here is treated as a not-found page: the target is logged and
                    // dropped without a lead being added.
                    HtmlElement notFoundElement = await WebView2Helper.FindElementSafe(Driver, global::Module1.SERT("", 2030611997), true);
                    if (notFoundElement != null)
                    {
                        string text = string.Format(global::Module1.SERT("", 1513614709), step, processor.Dt.Url, BaseConfig<TranslationTexts>.Current.DetailDataNotFound);
                        AddLog(text, global::Module1.SERT("\uEB33\uEB05\uEB16\uEB0A", 1421011812), true);
                        // Targets are removed by URL, using the processor that holds this lead, so
                        // every entry with the same URL leaves the session, not just this one.
                        Session.Targets.RemoveAll(processor.HasSameUrl);
                    }
                    else
                    {
                        step = 6;
                        string pageSource = "";
                        // The text read from this element becomes pageSource, which later provides
                        // the external id; if it is missing or empty the target is dropped.
                        HtmlElement linkElement = await Driver.WaitForXPathAsync(global::Module1.SERT("", 1220200056));
                        if (linkElement != null)
                        {
                            pageSource = await linkElement.EvaluateFunctionAsync<string>(global::Module1.SERT("", 1004697197), linkElement);
                        }
                        step = 8;
                        if (string.IsNullOrEmpty(pageSource))
                        {
                            string text2 = string.Format(global::Module1.SERT("", 532960563), step, processor.Dt.Url, BaseConfig<TranslationTexts>.Current.LinkToUserNotFound);
                            AddLog(text2, global::Module1.SERT("\uF49B\uF4AC\uF4AC\uF4B1\uF4AC", 965014750), true);
                            Session.Targets.RemoveAll(processor.HasSameUrl);
                        }
                        else
                        {
                            step = 9;
                            // Each detail field below is optional: when its element is not found
                            // the Lead keeps whatever value the mapping from the target gave it.
                            HtmlElement addressElement = await WebView2Helper.FindElementSafe(Driver, global::Module1.SERT("", 1888277479), true);
                            if (addressElement != null)
                            {
                                string address = await addressElement.EvaluateFunctionAsync<string>(global::Module1.SERT("", 1790177677), addressElement);
                                // Keeps only the text before the first separator, then removes
                                // another marker and trims, so the stored address is the first
                                // segment of the element's text.
                                address = Enumerable.FirstOrDefault<string>(address.Split(global::Module1.SERT("妵", 1309825417), StringSplitOptions.None)).Trim();
                                address = address.Replace(global::Module1.SERT("ᶧ", 1394875787), "").Trim();
                                processor.Dt.Address = address;
                            }
                            HtmlElement cityElement = await WebView2Helper.FindElementSafe(Driver, global::Module1.SERT("", 660750820), true);
                            if (cityElement != null)
                            {
                                // The element is scrolled into view before it is read, as is also
                                // done for the website, reviews and hours elements.
                                await cityElement.ScrollIntoViewIfNeededAsync(null);
                                processor.Dt.City = await cityElement.EvaluateFunctionAsync<string>(global::Module1.SERT("ᕫᔮᔳᔰᔮᕫᔠᕧᕠᕠᕫᕼᕚᕫᕶᕺ", 1545671950), cityElement);
                            }
                            HtmlElement stateElement = await WebView2Helper.FindElementSafe(Driver, global::Module1.SERT("", 1122364783), true);
                            if (stateElement != null)
                            {
                                processor.Dt.State = await stateElement.EvaluateFunctionAsync<string>(global::Module1.SERT("", 1180009019), stateElement);
                            }
                            // Country is set to a fixed value for every lead, and Category comes
                            // from the session rather than from the page.
                            processor.Dt.Country = global::Module1.SERT("ᭇ᭠᭬᭮᭻᭠᭨", 1074273033);
                            processor.Dt.Category = Session.Category;
                            step = 11;
                            // The external id is the text of pageSource between two markers; it is
                            // the key used for the duplicate check that follows.
                            processor.Dt.ExtId = StringHelper.GetBetween(pageSource, global::Module1.SERT("", 1431892255), global::Module1.SERT("ጏ", 1232409376));
                            // A lead whose external id already appears in Result.Datas is logged
                            // as a duplicate and its target dropped, so each id is stored at most
                            // once per result set.
                            Lead duplicate = Result.Datas.Where(processor.HasSameExtId).FirstOrDefault();
                            if (duplicate != null)
                            {
                                string text3 = string.Format(global::Module1.SERT("ｻｙｈｸｙｈ｝ｕｐ＜ｏｈｙｌ＜ｇ，ａ＜＆＜ｇ－ａ＜１＜ｇ．ａ", 121241404), step, processor.Dt.Url, BaseConfig<TranslationTexts>.Current.DuplicateData);
                                AddLog(text3, global::Module1.SERT("랴랓랛랒", 1377548285), true);
                                Session.Targets.RemoveAll(processor.HasSameUrl);
                            }
                            else
                            {
                                // The name read from the page replaces the name mapped from the
                                // target, which was already used in the progress log above.
                                HtmlElement nameElement = await WebView2Helper.FindElementSafe(Driver, global::Module1.SERT("", 1237892811), true);
                                if (nameElement != null)
                                {
                                    processor.Dt.Name = await nameElement.EvaluateFunctionAsync<string>(global::Module1.SERT("", 1112420237), nameElement);
                                }
                                // Working copies for the candidate numbers: phone and phone2 come
                                // from the phone element, phoneAlt and phone2Alt from the contact
                                // element.
                                string phone = "";
                                string phone2 = "";
                                string phoneAlt = "";
                                string phone2Alt = "";
                                // The part of the configured phone format between two markers is
                                // used as a literal pattern; each Regex below escapes it, and each
                                // Replace with a count of 1 changes only its first occurrence.
                                string phonePattern = StringHelper.GetBetween(Session.Cfg.PhoneFormat, global::Module1.SERT("蓵", 1154385118), global::Module1.SERT("ᜲ", 828905243));
                                step = 12;
                                HtmlElement phoneElement = await WebView2Helper.FindElementSafe(Driver, global::Module1.SERT("", 1564313872), true);
                                if (phoneElement != null)
                                {
                                    string phoneText = await phoneElement.EvaluateFunctionAsync<string>(global::Module1.SERT("", 1522290699), phoneElement);
                                    // The first number is the text before the first separator of
                                    // the element's text; the code inside the branch below runs
                                    // only when that piece contains a further marker.
                                    phone = Enumerable.FirstOrDefault<string>(phoneText.Split(global::Module1.SERT("潼", 1865576256), StringSplitOptions.None));
                                    if (phone.Contains(global::Module1.SERT("\uEDB7", 331083160)))
                                    {
                                        phone = Enumerable.FirstOrDefault<string>(phone.Split(global::Module1.SERT("ㆣ", 2140352908), StringSplitOptions.None));
                                        if (string.IsNullOrEmpty(phone))
                                        {
                                            string phoneValue = phone.ReplaceByEmpty(global::Module1.SERT("흢", 246470479), global::Module1.SERT("즰", 1080936859), global::Module1.SERT("揿", 1183474655), global::Module1.SERT("\uDC08", 152886304), global::Module1.SERT("芎", 1498120871), global::Module1.SERT("ᵥ", 962207051));
                                            Regex phoneRegex = new Regex(Regex.Escape(phonePattern ?? ""));
                                            if (!string.IsNullOrEmpty(phoneValue))
                                            {
                                                processor.Dt.Phone = phoneRegex.Replace(phoneValue, global::Module1.SERT("돷", 540783559), 1);
                                            }
                                        }
                                        // The second number is the last piece of the split; it is
                                        // kept only when it does not contain the first number, so
                                        // the same number is not stored twice.
                                        phone2 = Enumerable.LastOrDefault<string>(phone.Split(global::Module1.SERT("囚", 79451893), StringSplitOptions.None));
                                        if (!phone2.Contains(phone))
                                        {
                                            string phone2Value = phone2.ReplaceByEmpty(global::Module1.SERT("ȴ", 28705305), global::Module1.SERT("\uE741", 327870314), global::Module1.SERT("胠", 1603567808), global::Module1.SERT("停", 105468020), global::Module1.SERT("\u0EFA", 740495059), global::Module1.SERT("띹", 316585815));
                                            Regex phone2Regex = new Regex(Regex.Escape(phonePattern ?? ""));
                                            if (!string.IsNullOrEmpty(phone2Value))
                                            {
                                                processor.Dt.Phone2 = phone2Regex.Replace(phone2Value, global::Module1.SERT("\uF5CE", 501609982), 1);
                                            }
                                        }
                                    }
                                    // If the branch above did not set Phone, the first piece of
                                    // the phone text is cleaned and stored instead.
                                    if (string.IsNullOrEmpty(processor.Dt.Phone))
                                    {
                                        if (!string.IsNullOrEmpty(phone))
                                        {
                                            string phoneValue = phone.ReplaceByEmpty(global::Module1.SERT("驴", 577018457), global::Module1.SERT("䯿", 391465940), global::Module1.SERT("颸", 1618974872), global::Module1.SERT("\uE3DF", 70968311), global::Module1.SERT("ᝉ", 56104800), global::Module1.SERT("堠", 2012174350));
                                            Regex phoneRegex = new Regex(Regex.Escape(phonePattern ?? ""));
                                            if (!string.IsNullOrEmpty(phoneValue))
                                            {
                                                processor.Dt.Phone = phoneRegex.Replace(phoneValue, global::Module1.SERT("᷹", 1415060937), 1);
                                            }
                                        }
                                    }
                                    // A second attempt at Phone2 takes the text between two
                                    // markers; it fills Phone2 only when it differs from the first
                                    // number and Phone2 is still empty.
                                    phone2 = StringHelper.GetBetween(phoneText, global::Module1.SERT("湷", 339308105), global::Module1.SERT("⸟", 1708600867));
                                    if (!string.IsNullOrEmpty(phone2))
                                    {
                                        if (!phone2.Contains(phone))
                                        {
                                            if (string.IsNullOrEmpty(processor.Dt.Phone2))
                                            {
                                                string phone2Value = phone2.ReplaceByEmpty(global::Module1.SERT("Ꭱ", 1940984716), global::Module1.SERT("쁸", 1059373139), global::Module1.SERT("玲", 1515811730), global::Module1.SERT("ﶛ", 1046478259), global::Module1.SERT("槖", 1016359423), global::Module1.SERT("レ", 1769681090));
                                                Regex phone2Regex = new Regex(Regex.Escape(phonePattern ?? ""));
                                                if (!string.IsNullOrEmpty(phone2Value))
                                                {
                                                    processor.Dt.Phone2 = phone2Regex.Replace(phone2Value, global::Module1.SERT("㏍", 265958397), 1);
                                                }
                                            }
                                        }
                                    }
                                }
                                // The contact element is a fallback source: it is read whether or
                                // not the phone element was found, but it only fills fields that
                                // are still empty.
                                HtmlElement contactElement = await WebView2Helper.FindElementSafe(Driver, global::Module1.SERT("", 1822786299), true);
                                if (contactElement != null)
                                {
                                    string contactText = await contactElement.EvaluateFunctionAsync<string>(global::Module1.SERT("", 1370951348), contactElement);
                                    // With no first number yet, the first piece of the contact
                                    // text becomes Phone, and Phone2 is taken from between two
                                    // markers if it is still empty.
                                    if (string.IsNullOrEmpty(processor.Dt.Phone))
                                    {
                                        phoneAlt = Enumerable.FirstOrDefault<string>(contactText.Split(global::Module1.SERT("蚯", 201885331), StringSplitOptions.None));
                                        if (!string.IsNullOrEmpty(phoneAlt))
                                        {
                                            string phoneValue = phoneAlt.ReplaceByEmpty(global::Module1.SERT("攉", 1624597796), global::Module1.SERT("腒", 1657307513), global::Module1.SERT("拒", 1984389874), global::Module1.SERT("✲", 1681073946), global::Module1.SERT("喤", 1590384013), global::Module1.SERT("緻", 1730772437));
                                            Regex phoneRegex = new Regex(Regex.Escape(phonePattern ?? ""));
                                            if (!string.IsNullOrEmpty(phoneValue))
                                            {
                                                processor.Dt.Phone = phoneRegex.Replace(phoneValue, global::Module1.SERT("冼", 2062700940), 1);
                                            }
                                        }
                                        if (string.IsNullOrEmpty(processor.Dt.Phone2))
                                        {
                                            phone2Alt = StringHelper.GetBetween(contactText, global::Module1.SERT("鯠", 840932318), global::Module1.SERT("ࣿ", 518850755));
                                            if (!string.IsNullOrEmpty(phone2Alt))
                                            {
                                                string phone2Value = phone2Alt.ReplaceByEmpty(global::Module1.SERT("潘", 2027253621), global::Module1.SERT("僙", 1840402674), global::Module1.SERT("덃", 2129769315), global::Module1.SERT("ᢘ", 1538988208), global::Module1.SERT("鿓", 1401593850), global::Module1.SERT("偳", 933777501));
                                                Regex phone2Regex = new Regex(Regex.Escape(phonePattern ?? ""));
                                                if (!string.IsNullOrEmpty(phone2Value))
                                                {
                                                    processor.Dt.Phone2 = phone2Regex.Replace(phone2Value, global::Module1.SERT("齽", 1918279501), 1);
                                                }
                                            }
                                        }
                                    }
                                    // With a first number already set and Phone2 still empty, the
                                    // first piece of the contact text is used as Phone2 when it
                                    // does not contain the phone element's number.
                                    if (!string.IsNullOrEmpty(processor.Dt.Phone))
                                    {
                                        if (string.IsNullOrEmpty(processor.Dt.Phone2))
                                        {
                                            phoneAlt = Enumerable.FirstOrDefault<string>(contactText.Split(global::Module1.SERT("啖", 207377770), StringSplitOptions.None));
                                            if (phoneAlt != null)
                                            {
                                                if (!phoneAlt.Contains(phone))
                                                {
                                                    string phone2Value = phoneAlt.ReplaceByEmpty(global::Module1.SERT("ࢿ", 63506578), global::Module1.SERT("悏", 1682727076), global::Module1.SERT("￭", 1151205325), global::Module1.SERT("㑕", 654324861), global::Module1.SERT("䊑", 590103224), global::Module1.SERT("ꙗ", 200320633));
                                                    Regex phone2Regex = new Regex(Regex.Escape(phonePattern ?? ""));
                                                    if (!string.IsNullOrEmpty(phone2Value))
                                                    {
                                                        processor.Dt.Phone2 = phone2Regex.Replace(phone2Value, global::Module1.SERT("뺠", 594853520), 1);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Whatever source each number came from, the final value passes
                                // through FormatPhone with the configured format and the
                                // initial-digit filter setting.
                                if (!string.IsNullOrEmpty(processor.Dt.Phone))
                                {
                                    processor.Dt.Phone = StringHelper.FormatPhone(processor.Dt.Phone, Session.Cfg.PhoneFormat, Session.Cfg.FilterPhoneInitial);
                                }
                                if (!string.IsNullOrEmpty(processor.Dt.Phone2))
                                {
                                    processor.Dt.Phone2 = StringHelper.FormatPhone(processor.Dt.Phone2, Session.Cfg.PhoneFormat, Session.Cfg.FilterPhoneInitial);
                                }
                                step = 13;
                                HtmlElement websiteElement = await WebView2Helper.FindElementSafe(Driver, global::Module1.SERT("", 598124588), true);
                                if (websiteElement != null)
                                {
                                    await websiteElement.ScrollIntoViewIfNeededAsync(null);
                                    processor.Dt.Website = await websiteElement.EvaluateFunctionAsync<string>(global::Module1.SERT("", 1356358137), websiteElement);
                                }
                                step = 14;
                                // Only the text before the first separator is kept, and a value
                                // equal to one fixed placeholder is not stored, so Reviews keeps
                                // its mapped value in that case.
                                HtmlElement reviewsElement = await WebView2Helper.FindElementSafe(Driver, global::Module1.SERT("", 1357661073), true);
                                if (reviewsElement != null)
                                {
                                    await reviewsElement.ScrollIntoViewIfNeededAsync(null);
                                    string reviews = await reviewsElement.EvaluateFunctionAsync<string>(global::Module1.SERT("", 1557717328), reviewsElement);
                                    reviews = Enumerable.FirstOrDefault<string>(reviews.Split(global::Module1.SERT("\uF640", 1784477280), StringSplitOptions.None));
                                    if (reviews != global::Module1.SERT("뀼", 1412280332))
                                    {
                                        processor.Dt.Reviews = reviews;
                                    }
                                }
                                HtmlElement ratingElement = await WebView2Helper.FindElementSafe(Driver, global::Module1.SERT("", 767003315), true);
                                if (ratingElement != null)
                                {
                                    string rating = await ratingElement.EvaluateFunctionAsync<string>(global::Module1.SERT("", 2029652533), ratingElement);
                                    // A rating equal to one fixed placeholder is likewise skipped,
                                    // leaving Rating unchanged.
                                    if (rating != global::Module1.SERT("塐塎塐", 1870026848))
                                    {
                                        processor.Dt.Rating = rating;
                                    }
                                }
                                step = 15;
                                // Latitude and longitude are both read from the same element with
                                // two separate script calls.
                                HtmlElement mapElement = await WebView2Helper.FindElementSafe(Driver, global::Module1.SERT("", 1537723556), true);
                                if (mapElement != null)
                                {
                                    processor.Dt.Latitude = await mapElement.EvaluateFunctionAsync<string>(global::Module1.SERT("", 145002224), mapElement);
                                    processor.Dt.Longitude = await mapElement.EvaluateFunctionAsync<string>(global::Module1.SERT("", 743913052), mapElement);
                                }
                                HtmlElement locationElement = await WebView2Helper.FindElementSafe(Driver, global::Module1.SERT("", 1031137445), true);
                                if (locationElement != null)
                                {
                                    processor.Dt.Location = await locationElement.EvaluateFunctionAsync<string>(global::Module1.SERT("", 1689868595), locationElement);
                                }
                                step = 16;
                                HtmlElement hoursElement = await WebView2Helper.FindElementSafe(Driver, global::Module1.SERT("", 1292288097), true);
                                if (hoursElement != null)
                                {
                                    await hoursElement.ScrollIntoViewIfNeededAsync(null);
                                    string openHours = await hoursElement.EvaluateFunctionAsync<string>(global::Module1.SERT("", 1660635855), hoursElement);
                                    // Two markers are replaced in turn, the first with nothing and
                                    // the second with a fixed string, before the hours are stored.
                                    openHours = openHours.Replace(global::Module1.SERT("촏", 2020199686), "").Replace(global::Module1.SERT("⠅", 892938255), global::Module1.SERT("礗祋礗", 199326007));
                                    processor.Dt.OpenHours = openHours;
                                }
                                step = 19;
                                // Removing the target before the session is saved means a resumed
                                // session will not visit this URL again; adding the lead after the
                                // removal keeps both changes in the same save.
                                Session.Targets.RemoveAll(processor.HasSameUrl);
                                Result.AddData(processor.Dt);
                                Session.LastUpdate = DateTime.UtcNow;
                                // The session is written after every stored lead, so an
                                // interrupted run keeps everything collected so far.
                                SaveSession(false);
                                // The dynamic call site is created once and cached in a static
                                // field, and every later lead reuses it.
                                if (BinderCallSites.TagSite == null)
                                {
                                    BinderCallSites.TagSite = CallSite<Action<CallSite, object, Account, string>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(Microsoft.CSharp.RuntimeBinder.CSharpBinderFlags.ResultDiscarded, global::Module1.SERT("", 797234795), null, typeof(FrmBusinesslistComNg), new Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo[3]
                                    {
                                        Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.None, null),
                                        Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType, null),
                                        Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags.UseCompileTimeType, null)
                                    }));
                                }
                                // Calls a member on FrmMenu by late binding, passing the account
                                // and the current result count as text, so the menu form is told
                                // the new total after each lead.
                                BinderCallSites.TagSite.Target(BinderCallSites.TagSite, FrmMenu, Account, Result.Datas.Count.ToString());
                                step = 20;
                                // The progress step is also marshalled to the UI thread; it
                                // happens only for stored leads, so dropped targets do not advance
                                // the bar.
                                Invoke(new Action(IncreaseProgress));
                                step = 21;
                                // In debug mode the whole lead is logged as JSON.
                                if (Session.IsDebug)
                                {
                                    string text4 = JsonConvert.SerializeObject(processor.Dt);
                                    AddLog(text4, global::Module1.SERT("鱁鱦鱮鱧", 472620040), true);
                                }
                                // A stop requested while the lead was being read takes effect
                                // here, after the lead has already been saved.
                                if (!Session.IsProcessing)
                                {
                                    return;
                                }
                            }
                        }
                    }
                    step = 22;
                    // The pause between targets is a random number of seconds between the
                    // configured minimum and maximum, e.g. a draw of 4 gives a wait of 4000 ms.
                    int interval = new RandomGenerator().RandomNumber(Session.Cfg.IntervalDetailMin, Session.Cfg.IntervalDetailMax);
                    ShowWaiting(interval);
                    // The wait runs for every target that reached this point, including ones
                    // dropped as not found, without a link or duplicate.
                    await Task.Delay(interval * 1000);
                }
                step = 23;
                // Normal completion: the scrape is stopped, the periodic save timer turned off and
                // the session saved with its final state.
                StopScrape();
                timerSaveSetting.Enabled = false;
                Session.LastProcess = global::Module1.SERT("", 2137602093);
                Session.LastUpdate = DateTime.UtcNow;
                SaveSession(false);
                step = 24;
                // Polls every 100 ms for at most 100 rounds, about 10 seconds in all, and ends
                // early as soon as no lead in the results has a Progres value below 2.
                int timeout = 10000;
                int waited = 0;
                while (waited < timeout / 100)
                {
                    if (Result.Datas.Count(x => x.Progres < 2) == 0)
                    {
                        break;
                    }
                    await Task.Delay(100);
                    waited = waited + 1;
                }
                step = 25;
                // Sends the browser back to the last target's URL without waiting for the page to
                // load.
                Browser.WebView.CoreWebView2.Navigate(lastUrl);
                string message = BaseConfig<TranslationTexts>.Current.Completed.Replace(global::Module1.SERT("", 1612418347), ToolName);
                AddLog(message, global::Module1.SERT("\uE946\uE961\uE969\uE960", 1746331919), true);
                // The completion text has a placeholder in the localized message replaced with the
                // tool's name, and the same text is logged and shown in a dialog.
                ShowSuccessDialog(message, true);
            }
            catch (Exception ex)
            {
                // Any exception ends the whole run: the log records the stage and the message and
                // the scrape is stopped, but the session is not saved here and the timer is not
                // disabled.
                AddLog(string.Format(global::Module1.SERT("", 1558022652), step, ex.Message), global::Module1.SERT("꺨꺟꺟꺂꺟", 315141869), true);
                StopScrape();
            }
        }
    }
}
