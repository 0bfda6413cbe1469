using System;
using System.Collections.Generic;

/// <summary>
/// The shop's crystal prices: the energy refill, and the coin packs sold for crystals.
/// </summary>
public static class SKConst
{
    public static RecEnergyObj rec_energy_obj = new RecEnergyObj { crystals = 10 };

    public static List<K2MObj> k2m_list = new List<K2MObj>
    {
        new K2MObj { coins = 1000, crystals = 10 },
        new K2MObj { coins = 2000, crystals = 20 },
        new K2MObj { coins = 3000, crystals = 30 },
    };
}

[Serializable]
public class RecEnergyObj
{
    public int crystals;
}

[Serializable]
public class K2MObj
{
    public int coins;
    public int crystals;
}
