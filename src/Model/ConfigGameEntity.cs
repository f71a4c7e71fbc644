/*
 * Holds the game-wide configuration as a single entity whose Type and Id are both set to
 * "v_config_game", and turns its raw object arrays and FluorineFx ASObjects into typed
 * collections. Flags and numbers go through the base MapTo helpers. CardDeckStructure,
 * Nationalities, SeasonStartStamps, LayerConfig and ValidCcodes each build a new collection on
 * every get. An absent key gives an empty collection. A present value of an unexpected shape
 * throws instead of being skipped, except in Nationalities and for inner ValidCcodes entries.
 */
using System;
using System.Collections.Generic;
using FluorineFx;

namespace ELVABEX.MVCS.Model
{
  public class ConfigGameEntity : Entity
  {
    public const string TypeName = "v_config_game";

    public ConfigGameEntity(IDictionary<string, object> dict) : base(TypeName, dict)
    {
      // Assigned after the base constructor, so every instance identifies as the one game
      // configuration whatever the dictionary held.
      Type = TypeName;
      Id = TypeName;
    }

    public Dictionary<string, List<uint>> CardDeckStructure
    {
      get
      {
        var cardDeckStructure = new Dictionary<string, List<uint>>();
        if (ContainsKey("card_deck_structure"))
        {
          // Each entry must be an object[] holding a group-type string followed by an object[] of
          // card numbers, or a cast throws InvalidCastException. Groups that share a type are
          // merged, so [["a",[1,2]],["a",[3]]] gives "a" → [1, 2, 3].
          foreach (object[] cardGroup in (object[])this["card_deck_structure"])
          {
            var cardGroupType = (string)cardGroup[0];
            if (!cardDeckStructure.ContainsKey(cardGroupType))
            {
              cardDeckStructure.Add(cardGroupType, new List<uint>());
            }

            var cards = (object[])cardGroup[1];
            foreach (var card in cards)
            {
              // Convert.ToUInt32 throws OverflowException for a negative number or one above
              // UInt32.MaxValue.
              cardDeckStructure[cardGroupType].Add(Convert.ToUInt32(card));
            }
          }
        }

        return cardDeckStructure;
      }
    }

    public bool IsSeasonFinished
    {
      get { return MapToBool("is_season_end", false); }
    }

    public bool IsShopEnabled
    {
      // True as soon as any one of the five shop flags is set; evaluation stops at the first true
      // flag.
      get { return ShopBoosterEnabled || ShopOfferEnabled || ShopPremiumEnabled || ShopStarsEnabled || ShopUpgradesEnabled; }
    }

    public Dictionary<int, LayerConfigVo> LayerConfig
    {
      // Layers come from cfg_league_struct and their division counts from divisions_per_layer;
      // MapFromLeagueInfo pairs them by position.
      get { return MapFromLeagueInfo("divisions_per_layer", "cfg_league_struct"); }
    }

    public string LicencedCcode
    {
      get { return MapToString("licenced_ccode", string.Empty); }
    }

    public int LivetickerLifetime
    {
      get { return MapToInt("liveticker_lifetime", 0); }
    }

    public int MaxPremiumDays
    {
      get { return MapToInt("max_premium_days", 0); }
    }

    public int MaxSquadSize
    {
      get { return MapToInt("max_squad_size", 0); }
    }

    public int MinSquadSize
    {
      get { return MapToInt("min_squad_size", 0); }
    }

    public List<string> Nationalities
    {
      get
      {
        var nationalities = new List<string>();
        if (ContainsKey("nationalities"))
        {
          // Unlike SeasonStartStamps, a value that is not an object[] yields an empty list instead
          // of throwing, and each element is turned into text with Convert.ToString.
          var n = this["nationalities"] as object[];
          if (n == null)
          {
            return nationalities;
          }

          foreach (var nationality in n)
          {
            nationalities.Add(Convert.ToString(nationality));
          }
        }

        return nationalities;
      }
    }

    public int SeasonCurrent
    {
      get { return MapToInt("season_current", 0); }
    }

    public int SeasonDays
    {
      get { return MapToInt("season_days", 0); }
    }

    public DateTime SeasonStart
    {
      get { return MapToDateTime("season_start", default(DateTime)); }
    }

    public List<uint> SeasonStartStamps
    {
      get
      {
        var stamps = new List<uint>();
        if (ContainsKey("season_start_stamps"))
        {
          // The hard cast throws InvalidCastException when the value is not an object[], a null
          // value fails in the foreach with NullReferenceException, and each stamp must fit the
          // UInt32 range.
          var startStamps = (object[])this["season_start_stamps"];
          foreach (var stamp in startStamps)
          {
            stamps.Add(Convert.ToUInt32(stamp));
          }
        }

        return stamps;
      }
    }

    public bool ShopBoosterEnabled
    {
      get { return MapToBool("shop_booster_enabled", false); }
    }

    public bool ShopOfferEnabled
    {
      get { return MapToBool("shop_offer_enabled", false); }
    }

    public bool ShopPremiumEnabled
    {
      get { return MapToBool("shop_premium_enabled", false); }
    }

    public bool ShopStarsEnabled
    {
      get { return MapToBool("shop_stars_enabled", false); }
    }

    public bool ShopUpgradesEnabled
    {
      get { return MapToBool("shop_upgrades_enabled", false); }
    }

    public List<CcodeMaxLayerVo> ValidCcodes
    {
      get { return MapFromValidCcodes("valid_ccodes"); }
    }

    public Dictionary<int, LayerConfigVo> MapFromLeagueInfo(string keyDivisions, string keyStruct)
    {
      var result = new Dictionary<int, LayerConfigVo>();
      // Both keys must be present, otherwise the result is empty; once they are, each value must
      // be an object[], or ArgumentNullException is thrown.
      if (ContainsKey(keyStruct) && ContainsKey(keyDivisions))
      {
        var leagues = this[keyStruct] as object[];
        if (leagues == null)
        {
          throw new ArgumentNullException("keyStruct");
        }

        var divisions = this[keyDivisions] as object[];
        if (divisions == null)
        {
          throw new ArgumentNullException("keyDivisions");
        }

        // Layer index i becomes key i + 1 and takes divisions[i] as its division count, so
        // divisions_per_layer needs at least as many entries as there are layers, or
        // IndexOutOfRangeException is thrown.
        for (var layer = 0; layer < leagues.Length; layer++)
        {
          var l = layer + 1;
          var climber = 0;
          var climberBoosted = 0;
          var relegator = 0;
          var relegatorBoosted = 0;
          var divisionList = leagues[layer] as object[];
          if (divisionList == null)
          {
            throw new ArgumentNullException("keyStruct");
          }

          // Every division entry must be exactly a Dictionary<string, object>. Only entries with
          // "cnt" count, and only the presence of a flag key matters, not its value: "winner" adds
          // cnt to climber, "climber" to climberBoosted, "relegate" to relegator and "loser" to
          // relegatorBoosted, and one entry may feed several totals. For example, [{cnt:2,
          // winner:1}, {cnt:3, relegate:1, loser:1}] gives climber 2, relegator 3 and
          // relegatorBoosted 3.
          for (var div = 0; div < divisionList.Length; div++)
          {
            var divObject = divisionList[div] as Dictionary<string, object>;
            if (divObject == null)
            {
              throw new ArgumentNullException("keyStruct");
            }

            if (divObject.ContainsKey("cnt"))
            {
              if (divObject.ContainsKey("winner"))
              {
                climber += Convert.ToInt32(divObject["cnt"]);
              }

              if (divObject.ContainsKey("relegate"))
              {
                relegator += Convert.ToInt32(divObject["cnt"]);
              }

              if (divObject.ContainsKey("loser"))
              {
                relegatorBoosted += Convert.ToInt32(divObject["cnt"]);
              }

              if (divObject.ContainsKey("climber"))
              {
                climberBoosted += Convert.ToInt32(divObject["cnt"]);
              }
            }
          }

          var leagueConfig = new LayerConfigVo(l, Convert.ToInt32(divisions[layer]), climber, climberBoosted, relegator, relegatorBoosted);
          // Layer numbers are distinct, so this Add never meets an existing key.
          result.Add(l, leagueConfig);
        }
      }

      return result;
    }

    private List<CcodeMaxLayerVo> MapFromValidCcodes(string key)
    {
      var result = new List<CcodeMaxLayerVo>();
      if (ContainsKey(key))
      {
        // The whole value must be an ASObject, or ArgumentNullException is thrown. Its entries are
        // read as key/value pairs, producing one CcodeMaxLayerVo per key in the order the ASObject
        // yields them.
        var validCcodesSource = this[key] as ASObject;
        if (validCcodesSource == null)
        {
          throw new ArgumentNullException("key");
        }

        foreach (var validCcodeSource in validCcodesSource)
        {
          var validCcodeResult = new CcodeMaxLayerVo();
          validCcodeResult.Ccode = Convert.ToString(validCcodeSource.Key);
          // An inner value that is not an ASObject still adds an entry with only Ccode set. Inside
          // one, only max_layer and max_division are read and other keys are ignored, so
          // {"max_layer":3} leaves MaxDivision at the value CcodeMaxLayerVo starts with.
          var mapping = validCcodeSource.Value as ASObject;
          if (mapping != null)
          {
            foreach (var element in mapping)
            {
              switch (element.Key)
              {
                case "max_layer":
                  validCcodeResult.MaxLayer = Convert.ToInt32(element.Value);
                  break;
                case "max_division":
                  validCcodeResult.MaxDivision = Convert.ToInt32(element.Value);
                  break;
              }
            }
          }

          result.Add(validCcodeResult);
        }
      }

      return result;
    }
  }
}
