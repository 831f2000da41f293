/*
 * Declares two four-member enums: ticket kinds and outcome kinds.
 */
using UnityEngine;

public enum FortuneTicketType { Unlucky, Regular, Lucky, Premium }
public enum FortuneOutcomeType { Lose, DailyWinnings, DailyPrize, Jackpot }
