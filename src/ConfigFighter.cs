/*
 * Fighter rows with display fields, an AI level, an unlock price and its currency type.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ConfigFighterRecord
{
    public int id;
    public string name;
    public string image;
    public string level_data;
    public int ai_level;
    public int unlock_price;
    public CurrencyType price_type;

    public string[] GetLevelData()
    {
        // Splits on commas without trimming spaces; a null level_data throws.
        return level_data.Split(',');
    }
}

public class ConfigFighter : BNDataTable<ConfigFighterRecord>
{
}
