/*
 * Defines one row of AI tuning values per id, tagged with a difficulty number, and a table type
 * that returns every row for a given difficulty. The records carry only ints and floats; nothing
 * in this file reads them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


[Serializable]
public class ConfigAIRecord
{
    public int id;
    public int diffcult;
    public float melee_range;
    public float defend_move_range;
    public float strong_atk_range;
    public int defend_rate;
    public int counter_atk_rate;
    public int counter_strong_atk_rate;
    public int counter_counter_rate;
    public int counter_block_rate;
    public int block_counter_rate;
    public int melee_rate;
    public int atk_combo_rate;
    public int atk_strong_rate;
    public int counter_tate;
    public int stop_atk_rate;
    public int dash_counter_rate;
    public int dash_atk_combo_rate;
    public int dash_atk_strong_rate;
    public int dash_atk_counter_rate;
    public int normal_skill_rate;
    public int super_skill_rate;
    public int charge_rate;
    public int transorm_rate;
    public float action_delay;
    public float think_delay;
}

public class ConfigAI : BNDataTable<ConfigAIRecord>
{
    /// <summary>
    /// The match on diffcult is exact, and the result can hold several records, one, or none.
    /// </summary>
    public List<ConfigAIRecord> GetAiLevel(int difficult)
    {
        return records.FindAll(s => s.diffcult == difficult);
    }
}
