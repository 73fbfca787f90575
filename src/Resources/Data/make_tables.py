#!/usr/bin/env python3
"""Writes the game's data tables (<Name>.bytes beside this file) in the layout DataManager's readers read.

Every table: Int32 count, then the records; ints are little-endian Int32, strings an Int16 byte count and
UTF-8 bytes without a BOM, fractions Int32 thousandths. Enum numbers follow src/DefineEnum.cs.
Values are made up. Run: python3 src/Resources/Data/make_tables.py
"""
import math, os, struct

DIR = os.path.dirname(os.path.abspath(__file__))
TEXT = {}  # key -> English text; every key a table uses lands in Text.bytes
LANGS = ["KR", "US", "ES", "JP", "FR", "CN", "TW"]
COND = ["MonsterKill", "WaveClear", "Death", "TotalPlayTime", "BuyEquipment", "GetTreasureBox", "AchievementClear",
        "BuyMagicStone", "CharacterUpgrade", "DeathAfterLive", "GetItem", "GetTotalGold", "SkillUpgrade", "SkillUse",
        "TouchHeal", "WatchAD"]  # AchievementConditionType
GOLD, MAGICSTONE = 0, 1  # AchievementRewardType
NONE, ADD_PERCENT, REVIVAL, AUTO = 0, 1, 2, 3  # FairyAbilityType
NOT, BOSS = 0, 1  # MonsterStrongType
TYPES = ["Weapon", "Armor", "Shield", "Helmet"]  # EquipmentType, also Item order


def k(x):  # fraction -> Int32 thousandths
    return int(round(x * 1000))


def t(key, en):  # text key used by a table
    TEXT.setdefault(key, en)
    return key


def enc(v):
    if isinstance(v, str):
        b = v.encode("utf-8")
        return struct.pack("<h", len(b)) + b
    return struct.pack("<i", v)


def write(name, rows):
    with open(os.path.join(DIR, name + ".bytes"), "wb") as f:
        f.write(struct.pack("<i", len(rows)) + b"".join(enc(v) for r in rows for v in r))


# Hero: nIndex, nLevel, nAtt, nSwordEnergyAtt, fAttSpeed, fCoolTime, nHp, nDef, nCtPower, nCtPercent, nDex, nHeal
write("Hero", [(0, 1, 20, 30, k(1.0), k(5.0), 200, 2, k(150), 10, 5, 30)])
# Hero_Upgrade: level-1 gold price of Att, Sword, Hp, Def, CtPower, Heal
write("Hero_Upgrade", [(0, 30, 30, 25, 40, 50, 25)])

# Monster: 10 regions of 17 (slots 0-9 normal, one per 10 waves; 10-16 bosses of the region's boss waves).
SPECIES = ["Slime", "Goblin", "Skeleton", "Archer"]
monsters, waves = [], []
for m in range(170):
    r, s = divmod(m, 17)
    if s < 10:
        boss, p, sp = False, r * 100 + 10 * s + 5, SPECIES[s % 4]
        show = (r * 100 + 10 * s + 1, r * 100 + 10 * s + 10)
    else:
        d = [d for d in range(10) if d * 7 // 10 == s - 10]
        boss, p, sp = True, r * 100 + 10 * d[0] + 10, "Golem"
        show = (r * 100 + 10 * d[0] + 10, r * 100 + 10 * d[-1] + 10)
    b = 3 if boss else 1  # fields in ReadMonsterData order; fCoolTime = attack interval s, nMove = px/s, nShow = wave range
    monsters.append((m, 0, int((4 + p) * (1.5 if boss else 1)), k(1.0), k(1.5 if boss else 2.0),
                     (10 + 8 * p + p * p // 20) * b, p // 25, 150, 5, 0, k(100), k(1.0),
                     m % 4, (1 + p // 100) * b, 100 if boss else 30, (3 + p) * (5 if boss else 1),
                     (6 + 2 * p) * (5 if boss else 1), show[0], show[1], k(1.5 if boss else 1.0),
                     t("Monster_%d" % m, "%s %d" % (sp, m + 1)), "Monster/" + sp, "default",
                     "Missile/Arrow" if sp == "Archer" else "",
                     t("MonsterComment_" + sp, "A wild %s." % sp.lower()), t("MonsterMent_" + sp, "Grr!"),
                     t("HeroMent_" + sp, "Out of my way!"), k(1.0), k(1.0), k(1.0)))
# Wave: 3-6 of the wave's normal monster, 1.5 s apart; every 10th wave ends with its boss.
for w in range(1, 1001):
    r, lw = divmod(w - 1, 100)
    n = 3 if w % 10 == 0 else 3 + (lw % 10) // 3
    rows = [(r * 17 + lw // 10, NOT)] * n + ([(r * 17 + 10 + (lw // 10) * 7 // 10, BOSS)] if w % 10 == 0 else [])
    for i, (m, st) in enumerate(rows):
        waves.append((len(waves), w, m, st, k(1.5 * i)))
write("Monster", monsters)
write("Wave", waves)

TIPS = ["Stronger attacks end fights sooner.", "Your attack fairy grows with sword energy.", "More HP keeps you standing.",
        "Defence softens every blow.", "Critical hits hit hardest.", "Your healer fairy grows with recovery.",
        "Skills get stronger with gold.", "Materials upgrade your gear.", "Claim finished achievements.",
        "Hunt the wanted monsters."]  # one per FairyTipType
write("Tip", [(i, t("FairyTip_%d" % i, s)) for i, s in enumerate(TIPS)])

# Equipment: 170 levels per type; the last level's material need is out of reach, so upgrades stop there.
eq = []
for ty, name in enumerate(TYPES):
    for L in range(170):
        g = L // 10 + 1
        img = "%s%d" % (name.lower(), L + 1) if ty in (0, 2) else "%s%d" % (name.lower(), g)
        eq.append((len(eq), ty, L, g, 1000 * L if ty == 3 else 5 * L, img, ty,
                   2000000000 if L == 169 else 5 + 2 * L, L % 10, t("Equip_%s_%d" % (name, g), "%s Grade %d" % (name, g))))
write("Equipment", eq)

# Story (scenario steps): three steps for each scenario id 0..12.
write("Story", [(sc * 3 + i, sc, "ui_story_%d" % (i + 1), 300 - 300 * i) for sc in range(13) for i in range(3)])

GP = [[10, 50, 100, 300, 500, 1000, 3000, 5000, 10000, 50000], [10, 30, 50, 100, 200, 300, 500, 700, 900, 999],
      [1, 10, 30, 50, 100], [600, 1800, 3600, 7200, 18000, 36000, 72000, 180000, 360000, 720000],
      [1, 10, 30, 50, 100, 200, 300, 400, 500, 600]]  # rows 0-9 kills, 10-19 waves, 20-24 deaths, 25-34 s, 35-44 upgrades
write("Google_Achievement", [(i, 0, "ACH_%d" % (i + 1), v) for i, v in enumerate(v for row in GP for v in row)])

TARGET = [[10, 50, 200, 1000, 5000], [5, 20, 50, 100, 300], [1, 5, 20, 50, 100], [600, 3600, 10800, 36000, 86400],
          [1, 10, 30, 100, 300], [1, 5, 20, 50, 100], [5, 10, 20, 40, 60], [10, 50, 200, 500, 1000],
          [5, 20, 50, 100, 300], [1, 5, 10, 30, 50], [5, 20, 100, 300, 1000], [1, 10, 50, 100, 1000],
          [1, 10, 30, 60, 90], [5, 20, 100, 300, 1000], [5, 20, 100, 300, 1000], [1, 5, 10, 30, 50]]
# Achievement: 16 chains in AchievementConditionType order, tiers nOrder 1..5; GetTotalGold (11) is stored /10000.
write("Achievement", [(c * 5 + o - 1, c, GOLD if c % 2 == 0 else MAGICSTONE, 0, o, 100 * o * o if c % 2 == 0 else 5 * o,
                       t("Achievement_%s_%d" % (n, o), "%s %d" % (n, o)), t("AchievementText_" + n, "Achievement: " + n),
                       TARGET[c][o - 1]) for c, n in enumerate(COND) for o in range(1, 6)])
# Title: thresholds ascending; the last is out of reach (at most 64 tier completions exist).
write("Title", [(i, n, t("Title_%d" % i, "Title %d" % (i + 1))) for i, n in enumerate([0, 2, 5, 10, 20, 35, 55, 100000])])

# Map_Change: 100 story entries of 10 waves; wanted = the entries' normal monster and boss (-1 = empty slot).
write("Map_Change", [(s, (s // 10) * 17 + s % 10, (s // 10) * 17 + 10 + (s % 10) * 7 // 10, -1, -1, -1, 20, 1,
                      s // 10 + 1 if s % 10 == 0 else (11 if s == 99 else 0),
                      t("StoryTitle_%d" % (s // 10), "Chapter %d" % (s // 10 + 1)),
                      t("StoryText_%d" % (s // 10), "The road goes on."), t("StoryQuest_%d" % (s // 10), "Defeat the wanted monsters."),
                      t("StoryProgress_%d" % (s // 10), "Progress"), s // 10 % 3) for s in range(100)])

SKILLS = ["Power Up", "Super Strike", "Quick Hands", "Iron Wall", "Sharp Edge", "Keen Eye", "Shockwave", "Frost Nova",
          "Sword Fury", "Gold Rush"]  # SkillType order
UNLOCK = [(0, 2), (0, 5), (1, 3), (3, 3), (4, 3), (4, 6), (0, 10), (3, 8), (1, 8), (2, 5)]  # HeroSkillUnlockType, level
write("Skill_Des", [(i, t("SkillName_%d" % i, n), t("SkillText_%d" % i, n + " is active."),
                    t("SkillNextText_%d" % i, "Next level: stronger " + n + "."), i,
                    t("SkillUnlockText_%d" % i, "Unlocks with stat upgrades."), UNLOCK[i][0], UNLOCK[i][1])
                   for i, n in enumerate(SKILLS)])
# Skill_Upgrade: levels 1..10 per skill; ability as each SkillType uses it (0, 1, 2, 4 multiply, 5 adds critical
# percent, 6 and 9 are percents, 7 is seconds, 8 adds sword attack; 3 is not read).
ABIL = [lambda L: 1.2 + 0.1 * L, lambda L: 3 + 0.5 * L, lambda L: 1.5 + 0.1 * L, lambda L: 2 + 0.2 * L,
        lambda L: 1.5 + 0.1 * L, lambda L: 10 + 2 * L, lambda L: 150 + 20 * L, lambda L: 2 + 0.2 * L,
        lambda L: 20 * L, lambda L: 10 + 5 * L]
write("Skill_Upgrade", [(i * 10 + L - 1, i, L, 60 * (i + 1) * L * (L + 1) // 2, k(ABIL[i](L)), 30 + 3 * i)
                        for i in range(10) for L in range(1, 11)])

write("Item", [(i, t("Item_%sMaterial" % n, "%s Material" % n), t("Item_%sMaterialText" % n, "Upgrades your %s." % n.lower()))
               for i, n in enumerate(TYPES)])
write("Store_Cash", [(i, b, b + x, x, k(ios), krw, k(ios)) for i, (b, x, ios, krw) in enumerate(
    [(20, 0, 0.99, 1100), (100, 0, 4.99, 5500), (200, 20, 9.99, 11000), (400, 80, 19.99, 22000),
     (1000, 300, 49.99, 55000), (2000, 800, 99.99, 110000)])])
BUFFS = ["Auto Skill", "Auto Sword", "Auto Heal", "Game Speed", "Gold x2"]  # StoreBuffType order
write("Store_Buff", [(i, i, 30, 1800, t("StoreBuffName_%d" % i, n), t("StoreBuffText_%d" % i, n + " for 30 minutes."))
                     for i, n in enumerate(BUFFS)])
# Fairy: 6 per FairyType (Attaker 0, Healer 1); fairy 0 is the free one and has no ability.
FSKILL = [NONE, ADD_PERCENT, ADD_PERCENT, REVIVAL, ADD_PERCENT, AUTO]
write("Fairy", [(ty * 6 + i, ty, i, FSKILL[i], t("FairyName_%s_%d" % (n, i), "%s Fairy %d" % (n, i + 1)),
                 t("FairySkill_%s_%d" % (n, i), "Helps you in battle."), 0 if i == 0 else 100 * i)
                for ty, n in enumerate(["Attacker", "Healer"]) for i in range(6)])
# PlayReward: one reward a minute (nPlayTime waits after the one before), PlayRewardType 0..10 in order (buffs in seconds), then more gold.
write("PlayReward", [(i, 60, ty, c) for i, (ty, c) in enumerate(
    [(0, 500), (1, 5), (2, 5), (3, 5), (4, 5), (5, 5), (6, 300), (7, 300), (8, 300), (9, 300), (10, 300), (0, 2000)])])

LITERAL = {
    "Common_Close": "Close", "Common_MagicStone": " Magic Stones", "Common_NetworkError": "Network error. Please try again.",
    "Common_Okay": "OK", "Coupon_ArmorMaterialText": "Armor material x{0}", "Coupon_BuffText1": "Auto skill buff {0} s",
    "Coupon_BuffText2": "Auto attack buff {0} s", "Coupon_BuffText3": "Auto heal buff {0} s",
    "Coupon_BuffText4": "Game speed buff {0} s", "Coupon_BuffText5": "Gold buff {0} s", "Coupon_GemText": "Magic stones x{0}",
    "Coupon_GetText": "Coupon rewards received.", "Coupon_GoldText": "Gold x{0}", "Coupon_HelmetMaterialText": "Helmet material x{0}",
    "Coupon_NotCouponText": "This coupon does not exist.", "Coupon_RebootText": "Please restart the game.",
    "Coupon_ShieldMaterialText": "Shield material x{0}", "Coupon_WeaponMaterialText": "Weapon material x{0}",
    "LoginPleaseText": "Please log in first.", "OptionPopup_GoogleLoginText": "Google login",
    "PackageCommentText1": "Limited offer", "PackageCommentText2": "Limited fairy offer",
    "PackagePopup_LeftTopRebonText": "Sale", "Popup_DataSaveText": "Save your data to the cloud?", "Popup_ExitTitle": "Quit the game?",
    "Popup_PackageBuyButtonText": "Buy", "Popup_PackageLittleTitle1": "Battle support {0}", "Popup_PackageLittleTitle2": "Fairy friends",
    "Popup_PackageLittleTitle3": "Special event", "Popup_PackageProductText":
        "Materials x{0}, magic stones x{1}, gold buff {2} min, stat upgrades worth {3} gold",
    "Popup_PackageProductText2": "Two fairies and {0} magic stones", "Popup_Preferences_AchieveText": "Achievements",
    "Popup_Preferences_BGMText": "Music", "Popup_Preferences_CouponText": "Coupon", "Popup_Preferences_LoadDataText": "Load",
    "Popup_Preferences_NotiText": "Notifications", "Popup_Preferences_RankingText": "Ranking", "Popup_Preferences_ReviewText": "Review",
    "Popup_Preferences_SaveDataText": "Save", "Popup_Preferences_SoundText": "Sound", "Popup_Preferences_StoneText": "Magic stones",
    "Popup_Preferences_Title": "Settings", "StoreCell_FailedText": "The purchase failed.", "TitleText": "Game Title",
    "buffButtonLabel_AutoFairyAttack": "Auto fairy attack", "buffButtonLabel_AutoFairyHeal": "Auto fairy heal",
    "LocalNotification_0": "Your hero is waiting.", "LocalNotification_1": "New monsters have appeared.",
    "LocalNotification_2": "Come back for your rewards.",
    "StoryPopup_CompleteText": "Complete", "StoryPopup_BonusText": "Story gold bonus +{0}%",
    "BuffAdPopup_AdText": "Watch an ad to extend this buff.", "BuffAdPopup_WaitText": "The next ad is ready in {0} min.",
    "BuffAdPopup_WatchText": "Watch ad"}
LITERAL.update(("Popup_PackageTitle%d" % i, "Package %d" % i) for i in range(1, 7))
TEXT.update(LITERAL)
write("Text", [(i, key) + tuple(en if c == "US" else c + " " + en for c in LANGS) for i, (key, en) in enumerate(TEXT.items())])
