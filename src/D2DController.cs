/*
 * Turns game events, each given as a name plus a string array of alternating keys and values, into
 * DevToDev analytics calls. Events picks a builder by name. Each builder reads its keys with
 * GetValue, converts and adds them through AddParameter, and returns either a filled
 * CustomEventParams or null. Events sends only non-null results, and for some names it also asks
 * DevToDev to send its buffered events at once. LevelUp, Payment and InAppPurchase skip the
 * custom-event path and call their own DevToDev methods. Some builders also append up to three
 * "targetN" pairs through AddTargets and GetTitle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class D2DController {

    /// <summary>
    /// When true, Events logs the name of each event it actually hands to DevToDev. Dropped events,
    /// unknown names and the levelUp path produce no log line.
    /// </summary>
    public bool debugLog = true;

    /// <summary>
    /// The parameter array is read as pairs of key then value, for example Events("Match", "level",
    /// "4", "count_match", "2"). A name that matches no case leaves D2Sparameters null, so nothing
    /// is sent.
    /// </summary>
    public void Events(string name, params string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = null;
        // Set only by the cases whose event should be flushed right after it is recorded. Every
        // other event is recorded with CustomEvent, and no flush is requested here.
        bool resendFlag = false;

        switch (name)
        {

            case "enterGame":
                D2Sparameters = EnterGame(parameter);
                break;

            case "Play_Level":
                D2Sparameters = PlayLevel(parameter);
                resendFlag = true;
                break;

            case "PlayOn":
                D2Sparameters = PlayOne(parameter);
                resendFlag = true;
                break;

            case "Level_Loose":
                D2Sparameters = LoeseLevel(parameter);
                resendFlag = true;
                break;

            case "Level_Exit":
                D2Sparameters = ExitLevel(parameter);
                resendFlag = true;
                break;

            case "Level_Win":
                D2Sparameters = WinLevel(parameter);
                resendFlag = true;
                break;

            case "RateUs_Choice":
                D2Sparameters = RateUsChoice(parameter);
                break;

            case "Show_Ads":
                D2Sparameters = ShowAds(parameter);
                break;

            case "Track_Orientation":
                D2Sparameters = TrackOrientation(parameter);
                break;

            case "PP_No_Lives":
                D2Sparameters = PpNoLive(parameter);
                break;

            case "Match":
                D2Sparameters = Match(parameter);
                break;

            case "Boost_Spent":
                D2Sparameters = BoostSpent(parameter);
                resendFlag = true;
                break;

            case "PP_Fortune_Show":
                D2Sparameters = PpFortuneShow(parameter);
                break;

            case "Fortune":
                D2Sparameters = Fortune(parameter);
                break; 

            case "Show_Int":
                D2Sparameters = ShowInterstitialAds(parameter);
                resendFlag = true;
                break;

            // levelUp reports through its own DevToDev call and leaves D2Sparameters null, so the
            // send block below is skipped and no flush follows.
            case "levelUp":
                LevelUp(parameter);
                break;

            case "Tutorial":
                D2Sparameters = this.Tutorial (parameter);
                break;

            case "Boost_Get":
                D2Sparameters = BoostGet(parameter);
                resendFlag = true;
                break;

            case "Coins_Get":
                D2Sparameters = CoinsGet(parameter);
                resendFlag = true;
                break;

            case "Coins_Spent":
                D2Sparameters = CoinsSpent(parameter);
                resendFlag = true;
                break;

            case "lastPour":
                D2Sparameters = LastPour(parameter);

                break;

        }

        // Null here means one of three things: an unknown name, the levelUp path, or a builder
        // that rejected a value. Because missing fields get defaults, a rejection in practice
        // comes from an int field whose text is not a valid Int32.
        if (D2Sparameters != null)
        {
            if (debugLog)
                Debug.Log("D2D analytic event: " + name);

            DevToDev.Analytics.CustomEvent(name, D2Sparameters);

            // The flush comes after CustomEvent, so the event just recorded is part of what gets
            // sent.
            if (resendFlag)
                DevToDev.Analytics.SendBufferedEvents();
        }
    }

    /// <summary>
    /// This builder reads "playCount", while the level builders read "play_count". Callers must use
    /// the exact key spelling each builder asks for.
    /// </summary>
    private DevToDev.CustomEventParams LastPour (string[] parameter) {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams ();

        string ball = GetValue ("ball", parameter);
        string type = GetValue ("type", parameter);
        string level = GetValue ("level",parameter);
        string scenario = GetValue ("scenario",parameter);
        string playCount = GetValue ("playCount",parameter);

        // The && chain short-circuits at the first AddParameter that returns false. Fields added
        // before that point stay in the object, but the object is then discarded because the
        // method returns null.
        if (AddParameter<string> ("ball", ball, D2Sparameters) && AddParameter<string> ("type", type, D2Sparameters) && AddParameter<int> ("level", level, D2Sparameters) && AddParameter<string> ("scenario", scenario, D2Sparameters) && AddParameter<int> ("playCount", playCount, D2Sparameters)) {

            // Targets are appended only after every required field has been accepted. A bad target
            // never rejects the event, because AddTargets ignores AddParameter's result.
            D2Sparameters = AddTargets (parameter, D2Sparameters);

            return D2Sparameters;
        }

        return null;
    }

    private DevToDev.CustomEventParams EnterGame(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string typeDevice = GetValue("typeDevice", parameter);
		string modelDevice = GetValue("modelDevice", parameter);
        string mac = GetValue("mac", parameter);

        // All three fields are strings, and AddParameter<string> returns true for a non-empty key
        // and a non-null object. So this builder never returns null; missing values are sent as
        // "none".
        if(AddParameter<string>("typeDevice", typeDevice, D2Sparameters) && 
           AddParameter<string>("modelDevice", modelDevice, D2Sparameters) && 
           AddParameter<string>("mac", mac, D2Sparameters))
        {
            return D2Sparameters;
        }

        return null;
    }

    private DevToDev.CustomEventParams PlayLevel(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string level = GetValue("level", parameter);
		string balance = GetValue("balance", parameter);
        string play_count = GetValue("play_count", parameter);
        string scenario = GetValue("scenario", parameter);

        // A missing level, balance or play_count is sent as -1. The event is dropped only when one
        // of them holds non-numeric text, such as "abc".
        if(AddParameter<int>("level", level, D2Sparameters) && 
           AddParameter<int>("balance", balance, D2Sparameters) && 
           AddParameter<int>("play_count", play_count, D2Sparameters) && 
           AddParameter<string>("scenario", scenario, D2Sparameters))
        {
            return D2Sparameters;
        }

        return null;
    }

    private DevToDev.CustomEventParams PlayOne(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string level = GetValue("level", parameter);
        string number = GetValue("number", parameter);
        string play_count = GetValue("play_count", parameter);
        string scenario = GetValue("scenario", parameter);
        string ball = GetValue("ball", parameter);
        string type = GetValue("type", parameter);

        // This builder serves the "PlayOn" event. It needs three numeric fields and three string
        // fields, and then appends the targets.
        if(AddParameter<int>("level", level, D2Sparameters) && 
           AddParameter<int>("number", number, D2Sparameters) && 
           AddParameter<int>("play_count", play_count, D2Sparameters) && 
           AddParameter<string>("scenario", scenario, D2Sparameters)&& 
           AddParameter<string>("ball", ball, D2Sparameters)&& 
           AddParameter<string>("type", type, D2Sparameters))
        {

            D2Sparameters = AddTargets (parameter, D2Sparameters);

            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams LoeseLevel(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string level = GetValue("level", parameter);
        string score = GetValue("score", parameter);
        string duration = GetValue("duration", parameter);
        string playOneCount = GetValue("playOneCount", parameter);
        string play_count = GetValue("play_count", parameter);
        string scenario = GetValue("scenario", parameter);

        // This builder serves "Level_Loose". Its fields match ExitLevel's except that it has no
        // "move", and it also appends targets.
        if(AddParameter<int>("level", level, D2Sparameters) && 
           AddParameter<int>("score", score, D2Sparameters) && 
           AddParameter<int>("duration", duration, D2Sparameters) && 
           AddParameter<int>("playOneCount", playOneCount, D2Sparameters)&& 
           AddParameter<int>("play_count", play_count, D2Sparameters) && 
           AddParameter<string>("scenario", scenario, D2Sparameters))
        {

            D2Sparameters = AddTargets (parameter, D2Sparameters);

            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams ExitLevel(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string level = GetValue("level", parameter);
        string score = GetValue("score", parameter);
        string duration = GetValue("duration", parameter);
        string playOneCount = GetValue("playOneCount", parameter);
        string move = GetValue("move", parameter);
        string play_count = GetValue("play_count", parameter);
        string scenario = GetValue("scenario", parameter);

        // The fields are the same as LoeseLevel's plus an int "move". Any of them that is
        // non-numeric drops the whole exit event.
        if(AddParameter<int>("level", level, D2Sparameters) && 
           AddParameter<int>("score", score, D2Sparameters) && 
           AddParameter<int>("duration", duration, D2Sparameters) &&
           AddParameter<int>("playOneCount", playOneCount, D2Sparameters)&&
           AddParameter<int>("move", move, D2Sparameters) &&
           AddParameter<int>("play_count", play_count, D2Sparameters) && 
           AddParameter<string>("scenario", scenario, D2Sparameters))
        {
            D2Sparameters = AddTargets (parameter, D2Sparameters);

            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams WinLevel(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string level = GetValue("level", parameter);
        string score = GetValue("score", parameter);
        string move = GetValue("move", parameter);//total move
        string duration = GetValue("duration", parameter);
        string playOneCount = GetValue("playOneCount", parameter);
		string balance = GetValue("balance", parameter);
        string stars = GetValue("stars", parameter);
        string play_count = GetValue("play_count", parameter);
        string scenario = GetValue("scenario", parameter);

        // Unlike the lose and exit builders, the win event carries balance and stars but no
        // targets. The add order differs from the read order, which does not matter because each
        // value is looked up by its key.
        if(AddParameter<int>("level", level, D2Sparameters) && 
           AddParameter<int>("score", score, D2Sparameters) && 
           AddParameter<int>("duration", duration, D2Sparameters)&& 
           AddParameter<int>("playOneCount", playOneCount, D2Sparameters)&&
           AddParameter<int>("move", move, D2Sparameters)&&
			AddParameter<int>("balance", balance, D2Sparameters)&& 
           AddParameter<int>("stars", stars, D2Sparameters) && 
           AddParameter<int>("play_count", play_count, D2Sparameters) && 
           AddParameter<string>("scenario", scenario, D2Sparameters))
        {
            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams RateUsChoice(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string choise = GetValue("choise", parameter);
        string level = GetValue("level", parameter);

        // The key is spelled "choise" both when it is read and when it is sent, so callers must
        // pass that spelling.
        if(AddParameter<int>("level", level, D2Sparameters)&& 
           AddParameter<string>("choise", choise, D2Sparameters))
        {
            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams ShowAds(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();
        string partner = GetValue("partner", parameter);
        // The value is read under the "reward" key and sent under the same key, even though the
        // local variable is named awardAds.
        string awardAds = GetValue("reward", parameter);
        string levelAds = GetValue("level", parameter);
        string macAds = GetValue("mac", parameter);

        if(AddParameter<int>("level", levelAds, D2Sparameters)&& 
           AddParameter<string>("reward", awardAds, D2Sparameters)&& 
           AddParameter<string>("partner", partner, D2Sparameters)&&
           AddParameter<string>("mac", macAds, D2Sparameters))
        {
            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams TrackOrientation(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string orientation = GetValue("orientation", parameter);
        string typeDevice = GetValue("typeDevice", parameter);
        string modelDevice = GetValue("modelDevice", parameter);
        string mac = GetValue("mac", parameter);

        // Every field is a string, so this builder never returns null.
        if( AddParameter<string>("orientation", orientation, D2Sparameters) && 
            AddParameter<string>("typeDevice", typeDevice, D2Sparameters) && 
            AddParameter<string>("modelDevice", modelDevice, D2Sparameters) && 
            AddParameter<string>("mac", mac, D2Sparameters))
        {
            return D2Sparameters;
        }

        return null;
    }

    private DevToDev.CustomEventParams BoostGet(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string item = GetValue("item", parameter);
        string level = GetValue("level", parameter);
        string amount = GetValue("amount", parameter);
        string reason = GetValue("reason", parameter);

        // item and reason never fail. Only amount or level holding non-numeric text can drop the
        // event.
        if(AddParameter<string>("item", item, D2Sparameters) && 
           AddParameter<int>("amount", amount, D2Sparameters) && 
           AddParameter<string>("reason", reason, D2Sparameters) && 
           AddParameter<int>("level", level, D2Sparameters))
        {
            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams PpNoLive(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string level = GetValue("level", parameter);

        // This builder has a single numeric field. A missing level is sent as -1, and the event is
        // dropped only when level is not a valid integer.
        if(AddParameter<int>("level", level, D2Sparameters))
        {
            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams Match(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string level = GetValue("level", parameter);
        string countMatch = GetValue("count_match", parameter);

        // The count is read and sent under "count_match". A caller passing "countMatch" would get
        // -1 for this field.
        if(AddParameter<int>("level", level, D2Sparameters) && AddParameter<int>("count_match", countMatch, D2Sparameters))
        {
            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams BoostSpent(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string level = GetValue("level", parameter);
        string item = GetValue("item", parameter);
        string amount = GetValue("amount", parameter);
        string reason = GetValue("reason", parameter);

        // The fields are the same as BoostGet's, checked in a different order. Order matters only
        // for which failing field stops the chain first.
        if(AddParameter<int>("level", level, D2Sparameters) && 
           AddParameter<string>("item", item, D2Sparameters) && 
           AddParameter<int>("amount", amount, D2Sparameters) && 
           AddParameter<string>("reason", reason, D2Sparameters))
        {
            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams PpFortuneShow(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string level = GetValue("level", parameter);
        string reason = GetValue("reason", parameter);

        // The event is dropped only when level is not a valid integer; a missing reason is sent as
        // "none".
        if(AddParameter<int>("level", level, D2Sparameters) && AddParameter<string>("reason", reason, D2Sparameters))
        {
            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams Fortune(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string level = GetValue("level", parameter);
        string reason = GetValue("reason", parameter);
        string award = GetValue("award", parameter);
        string price = GetValue("price", parameter);

        // Both price and level must parse as Int32 for the event to be sent.
        if(AddParameter<string>("award", award, D2Sparameters) && AddParameter<int>("price", price, D2Sparameters) &&
           AddParameter<string>("reason", reason, D2Sparameters) && AddParameter<int>("level", level, D2Sparameters))
        {
            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams Tutorial(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string level = GetValue("level", parameter);
        string step = GetValue("step", parameter);
        string complite = GetValue("complite", parameter);

        // The key is spelled "complite" when it is read and when it is sent. step and level are
        // numeric, and a missing one becomes -1.
        if(AddParameter<int>("level", level, D2Sparameters) && 
           AddParameter<int>("step", step, D2Sparameters) && 
           AddParameter<string>("complite", complite, D2Sparameters))
        {
            return D2Sparameters;
        }
        return null;
    }

    /// <summary>
    /// Unlike the builders, this method has no -1 default: a missing level or balance makes
    /// TryParse fail, and nothing is reported. For example, level "7" and balance "120" lead to
    /// LevelUp(7, {"balance": 120}).
    /// </summary>
    private void LevelUp(string[] parameter)
    {
        string level = GetValue("level", parameter);
        string balance = GetValue("balance", parameter);

        int levelValue;
        int balanceValue;

        if(Int32.TryParse(level, out levelValue) && Int32.TryParse(balance, out balanceValue))
        {
            Dictionary<string, int> resources = new Dictionary<string, int>();
            resources.Add("balance", balanceValue);
            DevToDev.Analytics.LevelUp(levelValue, resources);
        }
    }

    private DevToDev.CustomEventParams ShowInterstitialAds(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string level = GetValue("level", parameter);
        string partner = GetValue("partner", parameter);
        string eventAds = GetValue("event", parameter);
        string macAds = GetValue("mac", parameter);

        // The ad's event kind is read and sent under the key "event". Only a non-numeric level can
        // drop this event.
        if(AddParameter<int>("level", level, D2Sparameters)&& 
           AddParameter<string>("partner", partner, D2Sparameters)&& 
           AddParameter<string>("event", eventAds, D2Sparameters)&&
           AddParameter<string>("mac", macAds, D2Sparameters))
        {
            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams CoinsGet(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string item = GetValue("item", parameter);
        string level = GetValue("level", parameter);
        string amount = GetValue("amount", parameter);
        string reason = GetValue("reason", parameter);
        string balanceAfterChanges = GetValue("balanceAfterChanges", parameter);
        string partner = GetValue("partner", parameter);

        // A missing balanceAfterChanges is sent as -1. Text that is not an integer, such as
        // "12.5", drops the coin event.
        if(AddParameter<string>("item", item, D2Sparameters) && 
           AddParameter<int>("amount", amount, D2Sparameters) && 
           AddParameter<string>("reason", reason, D2Sparameters) && 
           AddParameter<int>("level", level, D2Sparameters)&& 
           AddParameter<int>("balanceAfterChanges", balanceAfterChanges, D2Sparameters))
        {
            return D2Sparameters;
        }
        return null;
    }

    private DevToDev.CustomEventParams CoinsSpent(string[] parameter)
    {
        DevToDev.CustomEventParams D2Sparameters = new DevToDev.CustomEventParams();

        string item = GetValue("item", parameter);
        string level = GetValue("level", parameter);
        string amount = GetValue("amount", parameter);
        string reason = GetValue("reason", parameter);
        string balanceAfterChanges = GetValue("balanceAfterChanges", parameter);
        string partner = GetValue("partner", parameter);

        // The fields are the same as CoinsGet's. The event is sent with a flush through the
        // Coins_Spent case.
        if(AddParameter<string>("item", item, D2Sparameters) && 
           AddParameter<int>("amount", amount, D2Sparameters) && 
           AddParameter<string>("reason", reason, D2Sparameters) && 
           AddParameter<int>("level", level, D2Sparameters)&& 
           AddParameter<int>("balanceAfterChanges", balanceAfterChanges, D2Sparameters))
        {
            return D2Sparameters;
        }
        return null;
    }

    /// <summary>
    /// Looks for the exact keys "target1" to "target3" and adds each one found as a string field.
    /// For example, {"target1","red","target3","blue"} adds target1=red and target3=blue, and
    /// target2 is absent. The same object is changed in place and returned.
    /// </summary>
    private DevToDev.CustomEventParams AddTargets(string[] parameter, DevToDev.CustomEventParams customParam)
    {
        int maxTargetCount = 3;
        string target = null;
        string titleTarget = null;
        List<string> addedTargets = new List<string>();
        int startCount = 0;

        for(int i = startCount; i < maxTargetCount; i++)
        {
            // GetTitle returns the matching key itself, or null when no element equals it.
            titleTarget = GetTitle( "target" + (i + 1), parameter);
            // For a missing target, titleTarget is null and GetValue returns null.
            target = GetValue(titleTarget, parameter);

            // The three titles are all different, so only null can repeat here. The first null is
            // recorded and then rejected by AddParameter, and later nulls are skipped, so missing
            // targets add nothing.
            if(!addedTargets.Contains(titleTarget))
            {
                addedTargets.Add(titleTarget);
                AddParameter<string>(titleTarget,target, customParam);
            }
        }
        return customParam;
    }

    /// <summary>
    /// This is static and needs no instance. It records the real-money payment and asks DevToDev to
    /// send its buffered events at once.
    /// </summary>
    public static void Payment (string transactionId, int productPrice, string productName, string ISOCode)
    {

        DevToDev.Analytics.RealPayment(transactionId, productPrice, productName, ISOCode);
        DevToDev.Analytics.SendBufferedEvents();
    }

    /// <summary>
    /// This is static as well. It records the in-game purchase and then flushes, the same way
    /// Payment does.
    /// </summary>
    public static void InAppPurchase (string purchaseId, string purchaseType, int purchaseAmount, int purchasePrice, string purchaseCurrency)
    {
        DevToDev.Analytics.InAppPurchase(purchaseId, purchaseType, purchaseAmount, purchasePrice, purchaseCurrency); 
        DevToDev.Analytics.SendBufferedEvents();
    }



    // add parameter into CustomParameters
    private bool AddParameter<T>(string parameter, string value, DevToDev.CustomEventParams d2dParameter)
    {
        // Returns true only when a field was added. An empty key or a null parameter object is
        // rejected before any conversion.
        if(string.IsNullOrEmpty(parameter) || d2dParameter == null)
        {
            return false;
        }

        // The type argument selects the conversion only; the value always arrives as text.
        if(typeof(T) == typeof(int))
        {
            if(string.IsNullOrEmpty(value))
            {
				// A missing numeric value becomes -1, so an absent int field is sent as -1 instead
				// of rejecting the event.
				value = "-1";
            }

            int digid = 0;

            // TryParse fails for text such as "abc" or "4.5", or for values beyond the Int32 range
            // such as "3000000000". Control then falls through to the final return false.
            if(Int32.TryParse(value, out digid))
            {
                d2dParameter.AddParam(parameter, digid);
                return true;
            }
        }
        else if(typeof(T) == typeof(string))
        {
            if(string.IsNullOrEmpty(value))
            {
                // A missing string value is sent as "none", so string fields always succeed.
                value = "none";
            }

            d2dParameter.AddParam(parameter, value);
   
            return true;
        }

        // Reached when an int value fails to parse, or when T is neither int nor string.
        return false;
    }

    /// <summary>
    /// Scans every element, values included, and returns the element right after the first one that
    /// contains the key as a substring. For example, with {"level","5","scenario","A"},
    /// GetValue("level") returns "5". A missing key, a null array or an empty array gives null.
    /// </summary>
    public string GetValue(string parameter, string[] arrData)
    {
        if(string.IsNullOrEmpty(parameter) || arrData == null || arrData.Length == 0)
        {
            return null;
        }

        int index = -1;

        // The bound stops one element short, so arrData[i + 1] is always in range. The last
        // element is never tested as a key.
        for(int i = 0; i < arrData.Length - 1; i++)
        {
            if(string.IsNullOrEmpty(arrData[i]))
            {
                continue;
            }

            // IndexOf finds the key anywhere inside the element, not only as the whole element.
            // Searching "count" would match an element "play_count".
            index = arrData[i].IndexOf(parameter);

            if (index >= 0 && index < arrData[i].Length)
            {
                return arrData[i + 1];
            }       
        }

        return null;
    }

    /// <summary>
    /// Unlike GetValue, this uses exact equality and returns the matching element itself, or null.
    /// As in GetValue, the last element is not tested.
    /// </summary>
    private string GetTitle (string parameter, string[] arrData)
    {
        if(string.IsNullOrEmpty(parameter) || arrData == null || arrData.Length == 0)
        {
            return null;
        }

        for(int i = 0; i < arrData.Length -1; i++)
        {
            if(parameter.Equals(arrData[i]))
            {
                return arrData[i];
            }
        }

        return null;
    }

    private static Dictionary<string, int> tutorialIndex;
}
