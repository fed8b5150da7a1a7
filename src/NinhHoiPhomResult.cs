/*
 * PHOM_TurnData reports one turn by user and type, with a single card, one PHOM_SuiteData, grouped
 * suites and loose cards.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PHOM_SuiteData
{
    public int type;
    public int userId;
    public int order;
    public List<CardData> cards;
}

[Serializable]
public class PHOM_TurnData
{
    public int type;
    public int userId;
    public CardData card;
    public PHOM_SuiteData suite;
    public List<List<CardData>> suites;
    public List<CardData> cards;
}
