using ELVABEX.MVCS.Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ELVABEX.Tools {
  /// <summary>
  /// Each coefficient array has one weight per position type index, summing to 1.0.
  /// StrengthExperienceFactor and the coefficients are not read in this class.
  /// </summary>
  class FormationUtils {
    public readonly static float[] KepCoefficients = { 0.8f, 0.2f, 0.0f, 0.0f, 0.0f };
    public readonly static float[] DefCoefficients = { 0.0f, 0.55f, 0.15f, 0.2f,  0.1f  };
    public readonly static float[] MidCoefficients = { 0.0f, 0.2f,  0.55f, 0.1f,  0.15f };
    public readonly static float[] WngCoefficients = { 0.0f, 0.15f, 0.1f,  0.55f, 0.2f  };
    public readonly static float[] OffCoefficients = { 0.0f, 0.1f,  0.2f,  0.15f, 0.55f };
    private const float StrengthExperienceFactor = 5 / 1000f;
    /// <summary>
    /// Slots with x below 150 count as left and above 499 as right; x from 150 to 499 inclusive
    /// counts as centre.
    /// </summary>
    private const uint LeftXBorder = 150;
    private const uint RightXBorder = 499;

    /// <summary>
    /// Method for calculation of player slot strength on team match including all aggregate factors. Uses Formation Entity.
    /// </summary>
    /// <param name="formation">
    /// A FormationEntity instance which is evaluated.
    /// </param>
    /// <param name="players">
    /// A TeamAggregate instance, containing all player held by the user.
    /// </param>
    /// <returns>Sum of all positions strengths.</returns>
    public static float CalcTeamMatchStrength(FormationEntity formation, TeamAggregate players, FormationTypeEntity formationType) {
      float formationStrength = 0;
      // Returns 0 when there are no players or no formation. formationType is not null-checked.
      if (players.Count() == 0 || formation == null) {
        return formationStrength;
      }

      string playerId;

      FormationTypeEntity.PositionType slotType;
      float slotX;
      Vector2 slotPos;
      Dictionary<string, object> positionsDict;
      var positions = formationType.GetPositionsArray();

      // Positions are 1-based with 11 starting slots; index 0 of the positions array is not read.
      for (uint i = 1; i <= FormationTypeEntity.NumPositions; i++) {
        // Each entry must hold an int "type" and a Vector2 "position", or the casts throw.
        positionsDict = (Dictionary<string, object>)positions[i];
        slotType = (FormationTypeEntity.PositionType)(int)positionsDict["type"];
        slotPos = (Vector2)positionsDict["position"];
        playerId = formation.GetPlayerIdByPosition((int)i);
        slotX = slotPos.x;

        // Empty slots and players not in the team add nothing, so a partial line-up gives a lower
        // sum.
        if (playerId == null) {
          continue;
        }

        var player = players.GetPlayerByPlayerId(playerId) as PlayerEntity;
        if (player == null) {
          continue;
        }

        formationStrength += CalcMatchStrength(player, slotType, false, slotX);

      }
      return formationStrength;
    }

    /// <summary>
    /// Method for calculation of player slot strength on team match including all aggregate factors. Uses SetFormationVo.
    /// </summary>
    /// <param name="formation">
    /// A SetFormationVo instance which is evaluated
    /// </param>
    /// <param name="players">
    /// A TeamAggregate instance, containing all player held by the user.
    /// </param>
    /// <returns>Sum of all positions strengths.</returns>
    public static float CalcTeamMatchStrength(SetFormationVo formation, TeamAggregate players, FormationTypeEntity formationType) {
      float formationStrength = 0;
      if (players.Count() == 0 || formation == null) {
        return formationStrength;
      }

      string playerId;

      FormationTypeEntity.PositionType slotType;
      float slotX;
      Vector2 slotPos;
      Dictionary<string, object> positionsDict;
      var positions = formationType.GetPositionsArray();

      for (uint i = 1; i <= FormationTypeEntity.NumPositions; i++) {
        positionsDict = (Dictionary<string, object>)positions[i];
        slotType = (FormationTypeEntity.PositionType)(int)positionsDict["type"];
        slotPos = (Vector2)positionsDict["position"];

        // PlayerIds is 0-based, hence i - 1 for the 1-based slot; it must hold at least 11
        // entries.
        playerId = formation.PlayerIds[(int)i - 1];
        slotX = slotPos.x;

        if (playerId == null) {
          continue;
        }

        var player = players.GetPlayerByPlayerId(playerId) as PlayerEntity;
        if (player == null) {
          continue;
        }

        formationStrength += CalcMatchStrength(player, slotType, false, slotX);
      }
      return formationStrength;
    }

    /// <summary>
    /// Method for calculation of player slot strength on team match.
    /// </summary>
    /// <param name="bIsBenchPos">Flag, if player is on bench</param>
    /// <returns>Player slot strength on team match</returns>
    public static float CalcMatchStrength(IBasePlayerEntity player, FormationTypeEntity.PositionType slotType, bool bIsBenchPos = false, float slotX = 0) {
      // Null player counts as 0 strength.
      if (player == null) {
        return 0;
      }

      // Each slot type maps to three strengths: [0] left, [1] centre, [2] right.
      float[] playerStrengths = player.SlotStrengths[slotType];
      float matchStrength = playerStrengths[1];

      // Bench players always use the centre value, whatever slotX is.
      if (!bIsBenchPos) {
        if (slotX > RightXBorder) {
          matchStrength = playerStrengths[2];
        } else if (slotX < LeftXBorder) {
          matchStrength = playerStrengths[0];
        }
      }
      return matchStrength;
    }
  }
}
