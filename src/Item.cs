/*
 * Models one inventory stack: its stats, count, type tags, worth and use history, plus the rules
 * that classify it as equipable, edible, drinkable or useful. Overloaded constructors fill the
 * stat fields by position and default the rest, with the type tags passed last as params. The
 * classification helpers all come down to IsType, which matches any requested tag against
 * itemTypes. Dropping spawns world objects one unit at a time through ExtraFunctions.DropItem and
 * then lowers the count. DestroyItem resets every field, so Null then reports the stack as empty.
 */
using Rewired.Utils;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Serializable lets Unity store an Item by value inside a component field, as Slot does with its
/// serialized slotItem.
/// </summary>
[System.Serializable]
public class Item
{
    /// <summary>
    /// Backing store for the itemWorth property at the bottom of the class; constructors write it
    /// through that property, while DestroyItem zeroes it directly.
    /// </summary>
    private float worth;
    public string itemName;
    public int itemID;
    public string itemDesc;
    public string itemBonus;
    public int itemDamage;
    public int itemHealth;
    public int itemHunger;
    public int itemEnergy;
    /// <summary>
    /// Stack size. SetCount, AddToCount and TakeFromCount change it without bounds checks; Drop and
    /// Use are what reset the item once the count reaches zero or below.
    /// </summary>
    public int itemCount;
    /// <summary>
    /// Use increments this only for edible or drinkable items; constructors start it at 0 and the
    /// copy constructor carries it over.
    /// </summary>
    public int timesUsed;
    /// <summary>
    /// Tags matched by IsType; DestroyItem sets this to null, after which every type test returns
    /// false.
    /// </summary>
    public ItemType[] itemTypes;

    /// <summary>
    /// Looked up from IconDatabase on every access rather than cached, using the path built from
    /// the current itemName.
    /// </summary>
    public Sprite itemIcon { get { return IconDatabase.GetIcon(itemIconResourcesPath); } }
    /// <summary>
    /// A destroyed item has a null name, and string concatenation turns that into just
    /// "ItemIcons/".
    /// </summary>
    public string itemIconResourcesPath { get { return "ItemIcons/" + itemName; } }

    #region Constructors
    /// <summary>
    /// The overloads differ only in how many int stats come before the type tags, so the number of
    /// ints picks their meaning: five ints are damage, health, hunger, energy and count; four drop
    /// count (set to 1); three are health, hunger and energy; two are health and hunger; one is
    /// damage. For example, Item(5, "X", 1, "d", "b", 10, 20, ItemType.Fruit) sets health 10 and
    /// hunger 20, not damage.
    /// </summary>
    public Item(float worth, string name, int id, string desc, string bonus, int damage, int health, int hunger, int energy, int count, params ItemType[] types)
    {
        itemWorth = worth;
        itemName = name;
        itemID = id;
        itemDesc = desc;
        itemBonus = bonus;
        itemDamage = damage;
        itemHealth = health;
        itemHunger = hunger;
        itemEnergy = energy;
        itemTypes = types;
        itemCount = count;
        timesUsed = 0;
    }

    /// <summary>
    /// Same as the full overload, with itemCount fixed at 1.
    /// </summary>
    public Item(float worth, string name, int id, string desc, string bonus, int damage, int health, int hunger, int energy, params ItemType[] types)
    {
        itemWorth = worth;
        itemName = name;
        itemID = id;
        itemDesc = desc;
        itemBonus = bonus;
        itemDamage = damage;
        itemHealth = health;
        itemHunger = hunger;
        itemEnergy = energy;
        itemTypes = types;
        itemCount = 1;
        timesUsed = 0;
    }

    /// <summary>
    /// Damage defaults to 0 and count to 1; the three ints fill health, hunger and energy.
    /// </summary>
    public Item(float worth, string name, int id, string desc, string bonus, int health, int hunger, int energy, params ItemType[] types)
    {
        itemWorth = worth;
        itemName = name;
        itemID = id;
        itemDesc = desc;
        itemBonus = bonus;
        itemDamage = 0;
        itemHealth = health;
        itemHunger = hunger;
        itemEnergy = energy;
        itemTypes = types;
        itemCount = 1;
        timesUsed = 0;
    }

    public Item(float worth, string name, int id, string desc, string bonus, int health, int hunger, params ItemType[] types)
    {
        itemWorth = worth;
        itemName = name;
        itemID = id;
        itemDesc = desc;
        itemBonus = bonus;
        itemDamage = 0;
        itemHealth = health;
        itemHunger = hunger;
        itemEnergy = 0;
        itemTypes = types;
        itemCount = 1;
        timesUsed = 0;
    }

    public Item(float worth, string name, int id, string desc, string bonus, int damage, params ItemType[] types)
    {
        itemWorth = worth;
        itemName = name;
        itemID = id;
        itemDesc = desc;
        itemBonus = bonus;
        itemDamage = damage;
        itemHealth = 0;
        itemHunger = 0;
        itemEnergy = 0;
        itemTypes = types;
        itemCount = 1;
        timesUsed = 0;
    }

    public Item(float worth, string name, int id, string desc, string bonus, params ItemType[] types)
    {
        itemWorth = worth;
        itemName = name;
        itemID = id;
        itemDesc = desc;
        itemBonus = bonus;
        itemDamage = 0;
        itemHealth = 0;
        itemHunger = 0;
        itemEnergy = 0;
        itemTypes = types;
        itemCount = 1;
        timesUsed = 0;
    }

    /// <summary>
    /// Overload without bonus text: itemBonus becomes an empty string, every stat is 0 and the
    /// count is 1.
    /// </summary>
    public Item(float worth, string name, int id, string desc, params ItemType[] types)
    {
        itemWorth = worth;
        itemName = name;
        itemID = id;
        itemDesc = desc;
        itemBonus = "";
        itemDamage = 0;
        itemHealth = 0;
        itemHunger = 0;
        itemEnergy = 0;
        itemTypes = types;
        itemCount = 1;
        timesUsed = 0;
    }

    /// <summary>
    /// Copies field by field, including timesUsed. itemTypes refers to the same array as the
    /// source's, so changing an element through one item shows in the other; assigning a new array
    /// to the field does not.
    /// </summary>
    public Item(Item item)
    {
        itemWorth = item.itemWorth;
        itemName = item.itemName;
        itemID = item.itemID;
        itemDesc = item.itemDesc;
        itemBonus = item.itemBonus;
        itemDamage = item.itemDamage;
        itemHealth = item.itemHealth;
        itemHunger = item.itemHunger;
        itemEnergy = item.itemEnergy;
        itemTypes = item.itemTypes;
        itemCount = item.itemCount;
        timesUsed = item.timesUsed;
    }

    /// <summary>
    /// Leaves itemName null and itemCount 0, so the result reports Null; Slot starts with one of
    /// these.
    /// </summary>
    public Item() { }

    #endregion

    #region Enums

    /// <summary>
    /// Item IDs by name, with sparse values; Doggie = 273 is the value that Drop and DropAll
    /// compare itemID against.
    /// </summary>
    public enum NameID
    {
        Bomb = 1,
        Drumstick = 3,
        TopHat = 4,
        Hatchet = 5,
        RedPepper = 6,
        Garlic = 7,
        Onion = 8,
        Berries = 15,
        BagOfNails = 24,
        Lantern = 25,
        Lever = 26,
        Pumpkin = 27,
        HealthPotion = 28,
        Hamburger = 29,
        CheeseSandwich = 30,
        ShortSword = 31,
        Carrot = 32,
        StoneArrow = 41,
        DeadBoar = 42,
        RedBird = 43,
        Honey = 44,
        Sweatband = 45,
        LitTorch = 70,
        Torch = 71,
        Cloth = 72,
        Corn = 81,
        Cigar = 84,
        LitCigar = 85,
        AntiqueHat = 86,
        Slime = 87,
        RawSteak = 93,
        CookedSteak = 102,
        BoarPelt = 111,
        Goldfish = 112,
        BlueBass = 113,
        GreenSnapper = 114,
        GoldenPike = 115,
        Butterfly = 116,
        CaveFlower = 117,
        HealingApple = 118,
        Starfish = 119,
        Bananas = 120,
        Coconut = 121,
        PiñaColada = 122,
        HealingLeaves = 123,
        FlowerGarland = 124,
        CookedGoldfish = 125,
        CookedBlueBass = 126,
        CookedGreenSnapper = 127,
        CookedGoldenPike = 128,
        WormBit = 129,
        Crawler = 130,
        WoodenShield = 131,
        RedBaseballcap = 132,
        Eyepatch = 133,
        BattleAxe = 134,
        ArchersHat = 135,
        GreenApple = 136,
        BoarSkinHat = 137,
        StarCap = 138,
        Strawberry = 139,
        GoldenHelmet = 140,
        BlueFeatheredHat = 141,
        Net = 142,
        Watermelon = 143,
        EnergyPotion = 144,
        StoneShield = 145,
        PlantFiber = 146,
        IronClump = 147,
        MinesKey = 148,
        Pickaxe = 149,
        IvoryTusk = 150,
        Engine = 151,
        Cap = 152,
        LittleBoy = 153,
        Shades = 154,
        Log = 155,
        BlueGweed = 156,
        PirateHat = 157,
        PirateSword = 158,
        CrowBar = 159,
        BoostHat = 160,
        Bouquet = 161,
        CowboyHat = 162,
        DudesCap = 163,
        Falchion = 164,
        FlowerHat = 165,
        Glowstick = 166,
        Zedband = 167,
        LuckyCharm = 168,
        MinersHelmet = 169,
        ModernLantern = 170,
        UberCoolHat = 171,
        VikingHelmet = 172,
        WarAxe = 173,
        WildernessHat = 174,
        WoodenSword = 175,
        WristBand = 176,
        BurntOutGlowstick = 177,
        JarOfFireflies = 178,
        Taco = 179,
        PizzaSlice = 180,
        Fries = 181,
        Plum = 182,
        Map = 183,
        Grapes = 184,
        GreenGweed = 185,
        PoisonFruit = 186,
        CookedMeatballs = 187,
        CookedHam = 188,
        CookedBacon = 189,
        CookedChickenLeg = 190,
        SwishCheese = 191,
        TowerKey = 192,
        TownHallKey = 193,
        FlorpGeneralHelmet = 194,
        BlueCrystal = 195,
        Apple = 196,
        CurrantBerries = 197,
        JubileeJam = 198,
        Candy = 199,
        BlueButterfly = 200,
        Froggy = 201,
        RottingHat = 202,
        CrumpetWeed = 203,
        RawCrabbySteak = 204,
        CookedCrabbySteak = 205,
        RedButterfly = 206,
        DreamyBlade = 207,
        DreamyHelmet = 208,
        FrozenFlower = 209,
        WaterFlower = 210,
        GoldenFlower = 211,
        ToucanFeather = 212,
        GlowFruit = 213,
        PinkLoosestrife = 214,
        ToucanEgg = 215,
        CookedToucanEgg = 216,
        Blueberries = 217,
        Raspberries = 218,
        Knife = 219,
        Clay = 220,
        ClayBrick = 221,
        Bamboo = 222,
        SpicketGlue = 223,
        SpicketJelly = 224,
        GlupPlant = 225,
        SlimyMembrane = 226,
        FrogLeg = 227,
        CookedFrogLeg = 228,
        RawRexSteak = 229,
        CookedRexSteak = 230,
        RexHide = 231,
        Bow = 232,
        HuntingArrow = 233,
        Twig = 234,
        BlackFeather = 235,
        WoodenArrow = 236,
        Quiver = 237,
        RawMeatballs = 238,
        RawHam = 239,
        RawBacon = 240,
        RawChickenLeg = 241,
        UnluckyTicket = 242,
        RegularTicket = 243,
        LuckyTicket = 244,
        PremiumTicket = 245,
        SummerHat = 246,
        WheatStalk = 247,
        Scythe = 248,
        LitFireArrow = 249,
        FireArrow = 250,
        AncientBlade = 251,
        FlamingSword = 252,
        BloodySword = 253,
        CrudeMap = 254,
        RawBlortzSteak = 255,
        CookedBlortzSteak = 256,
        RawVeeZofoozBeef = 257,
        CookedVeeZofoozBeef = 258,
        FoozEgg = 259,
        VeeZofoozAntenna = 260,
        VeeZofoozHeart = 261,
        DiamondDagger = 262,
        SpanishSword = 263,
        Explosive = 264,
        Tomahawk = 265,
        Slasher = 266,
        TribalMask = 267,
        GooeyHat = 268,
        RiceHat = 269,
        StoneHelmet = 270,
        Spife = 271,
        SpikyClub = 272,
        Doggie = 273,
        SleeperBlade = 274,
        SleeperHat = 275,
        SleeperLantern = 276,
        GreenGem = 277,
        Bedroll = 278,
        TimeKeeper = 279,
        YellowShroom = 280,
        Coal = 281,
        BeeBlade = 282,
        Budi = 283,
        ShedKey = 284,
        BlueGem = 285,
        RedGem = 286,
        GoldenApple = 287,
        BloodyDagger = 288,
        BatWing = 289,
        RawBird = 290,
        CookedBird = 291,
        FlorpHide = 292,
        BottleofPoison = 293,
        SluggySlime = 294,
        SpiderHair = 295,
        SpiderSilk = 296,
        RawMorphusMeat = 297,
        CookedMorphusMeat = 298,
        MorphusCrystal = 299,
        ScorpionStinger = 300,
        FrostyShard = 301,
        SkeletonKey = 302,
        Jelly = 303,
        GoldenSword = 304,
        GingerbreadFormonger = 305,
        SharpenedCandyCane = 306,
        SantaHat = 307,
        Milk = 308,
        DiamondBlade = 309,
        Campfire = 310,
        EmeraldTippedSword = 311,
        FlimsyWoodenSword = 312,
        RubySword = 313,
        DiamondShield = 314,
        EmeraldStoneShield = 315,
        ReinforcedWoodenShield = 316,
        IronShield = 317,
        Backpack = 318,
        GoldenBerries = 319,
        StarBanner = 320,
        LegendarySword = 321,
        TribalHeadgear = 322,
        TribalShield = 323,
        TribalBoneMace = 324,
        GreenShroom = 325,
        QualityTopHat = 326,
        WinterHat = 327,
        GoldenHat = 328,
        RedHat = 329,
        SlimeBallStew = 330,
        Slimitch = 331,
        GoobileeJam = 332,
        Cigarette = 333,
        LitCigarette = 334,
        VintageCigar = 335,
        LitVintageCigar = 336,
        SmokingPipe = 337,
        LitSmokingPipe = 338,
        BambooSpikeStick = 339,
        FlowerHeadband = 340,
        GoofyGlasses = 341,
        StorageSack = 342,
        TravelPack = 343,
        DarkEssence = 344,
        PinkCap = 345,
        StripedRedHat = 346,
        YellowToque = 347,
        SunHat = 348,
        PolkaDotTopHat = 349,
        SleepyHat = 350,
        HardHat = 351,
        FruityHat = 352,
        ProfessionalCowboyHat = 353,
        HeartHat = 354,
        NaturalHat = 355,
        Orange = 356,
        CurePill = 357,
        EnergyPill = 358,
        GumdropPill = 359,
        HappyPill = 360,
        HealthPill = 361,
        HerbalPill = 362,
        RootPill = 363,
        RainbowPill = 364,
        MedicalKit = 365,
        HalfMedicalKit = 366,
        EmptyMedicalKit = 367,
        MythicalShroom = 368,
        InfestedBlade = 369,
        WildLantern = 370,
        GoldenShield = 371,
        BlueBlade = 372,
        BluesFeather = 373,
        YellowGweed = 374,
        MagentaGweed = 375,
        GreenJelly = 376,
        BlueJelly = 377,
        YellowJelly = 378,
        MagentaJelly = 379,
        IceShard = 380,
        ShroomHat = 381,
        Tulip = 382,
        SpiderHat = 383,
        FishSword = 384,
        Sombrero = 385,
        PurpleApple = 386,
        FlorpCleaver = 387,
        AncientAxe = 388,
        JadeKey = 389,
        SaulsSword = 390,
        SlimersBlade = 391,
        VineLordBlade = 392,
        BoneStaff = 393,
        LizzardHat = 394,
        MysteriousEgg = 395,
        IncubatedMysteriousEgg = 396
    }

    #endregion

    #region Public Functions

    #region Slot Functions

    /// <summary>
    /// None of the three count helpers clamps or cleans up: TakeFromCount(5) on a count of 3 leaves
    /// -2, and the item stays non-Null until Use, Drop or DestroyItem runs.
    /// </summary>
    public void SetCount(int setAmount) => itemCount = setAmount;

    public void AddToCount(int setAmount) => itemCount += setAmount;

    public void TakeFromCount(int setAmount) => itemCount -= setAmount;

    /// <summary>
    /// Narrower than the Equipable property: only Head, Tool or Weapon tags count, so a Face or
    /// Body item returns false here but true there.
    /// </summary>
    public bool EquipableItem()
    {
        if (IsType(ItemType.Head, ItemType.Tool, ItemType.Weapon)) { return true; }
        else return false;
    }

    public bool Equipable { get { if (IsType(ItemType.Head, ItemType.Tool, ItemType.Weapon, ItemType.Face, ItemType.Body)) { return true; } else return false; } }

    /// <summary>
    /// Pill and Medical items count as edible here; Slot.Edible does not include those two tags.
    /// </summary>
    public bool Edible { get { if (IsType(ItemType.Vegtable, ItemType.Slimy, ItemType.Pastry, ItemType.Meat, ItemType.Fruit, ItemType.Pill, ItemType.Medical)) { return true; } else return false; } }

    public bool Drinkable { get { if (IsType(ItemType.Drink)) { return true; } else return false; } }

    /// <summary>
    /// Only consumables can qualify. Each positive stat is then paired with the player need it
    /// answers, and one match is enough. Example: health 0, hunger 5 and energy 3 with the player
    /// hungry returns true at the hunger check; if the player is neither hungry nor tired it
    /// returns false. A stat of zero or below never makes an item useful.
    /// </summary>
    public bool Useful { get
        {
            if (!Edible && !Drinkable) { return false; }
            if (itemHealth > 0)
                if (!GameInfo.PlayerHealthy) { return true; }
            if (itemHunger > 0)
                if (GameInfo.PlayerHungry) { return true; }
            if (itemEnergy > 0)
                if (GameInfo.PlayerTired) { return true; }
            return false;
        }
    }

    /// <summary>
    /// Emptiness test for the whole stack: a null name (after DestroyItem or the empty constructor)
    /// or an empty name means no item, whatever the other fields hold.
    /// </summary>
    public bool Null { get { if (itemName == null || (itemName != null && itemName == "")) { return true; } else return false; } }

    /// <summary>
    /// Rich-text tooltip with the name at size 25; Tooltip below is the same apart from size 35,
    /// and Slot exposes that one.
    /// </summary>
    public string ToolTip { get { return "<color=#000000><size=25>" + itemName + "</size></color>" + "\n\n<color=#000000>" + itemDesc + "</color>\n\n\n" + itemBonus + "\n"; } }

    public string Tooltip { get { return "<color=#000000><size=35>" + itemName + "</size></color>" + "\n\n<color=#000000>" + itemDesc + "</color>\n\n\n" + itemBonus + "\n"; } }

    /// <summary>
    /// Builds a separate Item through the eleven-argument constructor, so timesUsed restarts at 0
    /// while count and stats are kept; the type array is shared with this item.
    /// </summary>
    public Item New { get { return new Item(itemWorth, itemName, itemID, itemDesc, itemBonus, itemDamage, itemHealth, itemHunger, itemEnergy, itemCount, itemTypes); } }

    /// <summary>
    /// True for items tagged Cookable, Smeltable or Lightable.
    /// </summary>
    public bool FurnaceWorthy { get { if (IsType(ItemType.Cookable, ItemType.Smeltable, ItemType.Lightable)) { return true; } else return false; } }

    /// <summary>
    /// Does not lower itemCount. It clears the item only when the count is already zero or below,
    /// and otherwise records a use for consumables only; a non-consumable with a positive count is
    /// left unchanged.
    /// </summary>
    public void Use()
    {
        if (itemCount <= 0) { DestroyItem(); }
        if (!Edible && !Drinkable) { return; }
        if (itemCount <= 0) { DestroyItem(); }
        timesUsed++;
    }

    /// <summary>
    /// Passes the type tags to AudioPlayer; after DestroyItem these are null.
    /// </summary>
    public void UseAudio()
    {
        AudioPlayer.PlayAudio(this.itemTypes);
    }

    /// <summary>
    /// Spawns one world item per unit, one unit above dropAt, then empties this item. Example: a
    /// stack of 3 calls DropItem three times with true as its last argument. For the Doggie ID no
    /// item is spawned; the Dog singleton is moved to that spot and activated instead, once per
    /// unit.
    /// </summary>
    public void DropAll(GameObject dropAt)
    {
        if (itemCount <= 0 || Null) { return; }
        Vector2 position = new Vector2(dropAt.transform.position.x, dropAt.transform.position.y + 1);   //Plus one on the y
        for (int x = 0; x < itemCount; x++)
        {
            if (itemID != 273)  //Not the dog.
            {
                ExtraFunctions.DropItem(position, itemID, true);     //Always throw all
            }
            else
            {
                Dog.instance.transform.position = position;
                Dog.instance.gameObject.SetActive(true);
            }

        }
        DestroyItem();
    }

    /// <summary>
    /// Drops up to dropCount units, clamped to the stack size: with a count of 3, Drop(x, 5) drops
    /// 3, leaves 0 and destroys the item, while Drop(x, 2) leaves 1. Unlike DropAll, it passes
    /// false to DropItem.
    /// </summary>
    public void Drop(GameObject dropAt, int dropCount = 1)
    {
        if (itemCount <= 0 || Null) { return; }
        if (dropCount > itemCount) { dropCount = itemCount; }
        Vector2 position = new Vector2(dropAt.transform.position.x, dropAt.transform.position.y + 1);   //Plus one on the y
        for (int x = 0; x < dropCount; x++)
        {
            if (itemID != 273)  //Not the dog.
            {
                ExtraFunctions.DropItem(position, itemID, false);     //Never throw all
            }
            else
            {
                Dog.instance.transform.position = position;
                Dog.instance.gameObject.SetActive(true);
            }

        }
        // Lowered once after the loop, by the clamped number actually dropped.
        itemCount -= dropCount;
        if (itemCount <= 0) { DestroyItem(); }
    }

    /// <summary>
    /// Resets every field to its default and nulls the strings and the type array, so Null becomes
    /// true and IsType returns false. The Item object itself stays in place, which lets a Slot keep
    /// holding the same instance.
    /// </summary>
    public void DestroyItem()
    {
        worth = 0;
        itemName = null;
        itemID = 0;
        itemDesc = null;
        itemBonus = null;
        itemDamage = 0;
        itemHealth = 0;
        itemHunger = 0;
        itemEnergy = 0;
        itemCount = 0;
        itemTypes = null;
        timesUsed = 0;
    }

    /// <summary>
    /// True when any requested tag appears in itemTypes. Example: with tags {Fruit, Cookable},
    /// IsType(Meat, Cookable) returns true on the second requested tag. A null argument, an empty
    /// argument list or a null itemTypes all give false.
    /// </summary>
    public bool IsType(params ItemType[] isThis)
    {
        if (isThis == null) { return false; }
        foreach (ItemType item in isThis) {
            if (itemTypes != null)
            {
                foreach (ItemType slottype in itemTypes)
                {
                    if (item == slottype) { return true; }
                }
            }
        }
        return false;
    }

    #endregion

    #endregion

    #region Item Value Properties

    /// <summary>
    /// Wraps the private worth field, so constructors, New and Slot.itemWorth all go through one
    /// accessor.
    /// </summary>
    public float itemWorth { get { return worth; } set { worth = value; } }

    #endregion

}
