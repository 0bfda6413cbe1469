/*
 * Drives the combat components through staged scenes and checks what each one does over simulated
 * time: waves moving enemies along paths, enemies taking hits, dying and dropping loot, rank
 * tables, bonus crates, asteroids, the meteor, the coin fountain, the final crate, turrets and sky
 * mirroring. Each test fills its scene through a Stage callback, then advances the engine with
 * EngineHost.Run for a span of seconds or Step for one frame. It then reads positions, counts of
 * clones by name and the static StageEnviroment tallies. The helpers at the top build the
 * recurring pieces: crates, loot tables, paths and NPCs held under a wave.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestScene;

/// <summary>The combat jobs: enemies, bonuses and turrets, on a stage built as its scene holds it.</summary>
public class CombatJobsTests : StageTests
{
    /// <summary>
    /// Assigned inside a test's Stage callback and read by the assertions after it; xUnit makes a
    /// fresh class instance per test, so neither field carries over between tests.
    /// </summary>
    NPCControl npc;
    CrateBonus crate;

    /// <summary>
    /// Builds a crate that can be hit: the sphere collider gives it a body, and the single shared
    /// material lets Materials report 1 at rest and 2 during a damage flash. NotUseRespOnStart
    /// keeps it where it is placed; the bonus crate test sets it back to false to get the respawn
    /// placement.
    /// </summary>
    static CrateBonus Crate(string name, float health)
    {
        var crate = Add<SphereCollider>(name).gameObject.AddComponent<CrateBonus>();
        crate.gameObject.layer = 15;
        crate.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        crate.Health = health;
        crate.NotUseRespOnStart = true;
        return crate;
    }

    /// <summary>
    /// Each call adds a separate Loot component, so one object can carry several tables with
    /// different Rank values; the items array is copied into a new list.
    /// </summary>
    static Loot Drops(Component on, int rank, params LootType[] items)
    {
        var loot = on.gameObject.AddComponent<Loot>();
        loot.Rank = rank;
        loot.LootList = items.ToList();
        return loot;
    }

    /// <summary>
    /// A loot entry whose drop is a prefab of the given name, with Percent 100 unless a lower
    /// chance is passed.
    /// </summary>
    static LootType Item(string name, int percent = 100) { return new LootType { Drop = Prefab(name), Percent = percent }; }

    /// <summary>
    /// Each waypoint is a new transform placed through At by the point's x and z; the y of the
    /// given points is not passed on.
    /// </summary>
    static PathManager Path(params Vector3[] points)
    {
        var path = Add<PathManager>("Path");
        path.waypoints = points.Select(p => At(Add<Transform>("Point"), p.x, p.z)).ToArray();
        return path;
    }

    /// <summary>
    /// Puts the NPC under a new holder that is a child of the wave, keeping local placement, then
    /// sets its world position. The wave test names the holders "0" and "1" and expects each NPC to
    /// travel the AttackPath at that index.
    /// </summary>
    static NPCControl Held(string holder, Component wave, NPCControl npc, Vector3 at)
    {
        var h = new GameObject(holder).transform;
        h.SetParent(wave.transform, false);
        npc.transform.SetParent(h, false);
        npc.transform.position = at;
        return npc;
    }

    /// <summary>
    /// Reads 1 at rest and 2 while a hit adds the damage material, which is how the flash
    /// assertions tell a hit happened.
    /// </summary>
    static int Materials(Component c) { return c.GetComponent<MeshRenderer>().sharedMaterials.Length; }

    [Fact]
    public void WaveStartsItsEnemiesOnTheirPathsAndFreesThemAtThePathEndOrOffScreen()
    {
        Respawn wave = null;
        NPCControl down = null, across = null, paced = null;
        Stage(() =>
        {
            wave = Add<Respawn>("Wave");
            // Path 0 runs from the origin 30 units toward -z; path 1 runs from (0, 0, 10) 5 units
            // along +x.
            wave.AttackPath = new List<PathManager> { Path(Vector3.zero, new Vector3(0, 0, -30)), Path(new Vector3(0, 0, 10), new Vector3(5, 0, 10)) };
            wave.AplayForUnits = true;
            wave.MoveSpeedLine = new List<SpeedLineElmnt> { new SpeedLineElmnt { time = 0.5f, MinSpeed = 5, MaxSpeed = 5 } };
            down = Held("0", wave, Npc("Down", 10), new Vector3(-2, 3, 0));
            across = Held("1", wave, Npc("Across", 10), new Vector3(2, 0, 10));
            // Without AplayForUnits the wave paces its movers itself.
            var whole = Add<Respawn>("Whole");
            // Shares the same path list, so only the pacing differs between the two waves.
            whole.AttackPath = wave.AttackPath;
            whole.MoveSpeedLine = new List<SpeedLineElmnt> { new SpeedLineElmnt { time = 0.2f, MinSpeed = 3, MaxSpeed = 3 } };
            paced = Held("0", whole, Npc("Paced", 10), new Vector3(4, 0, 0));
        });
        int died = 0;
        down.OnDie += go => died++;
        across.OnDie += go => died++;
        EngineHost.Run(0.3f);
        // Down started 3 units above its path; by 0.3 s it must sit at y 0 and have moved toward
        // -z, and Across must have moved along +x from x 2.
        Assert.True(down.transform.position.y == 0 && down.transform.position.z < 0 && across.transform.position.x > 2);
        // The wave paced as a whole drives its mover's tween itself; after 0.3 s, past its speed
        // entry at 0.2 s, the tween's time scale reads 1.6.
        Assert.Equal(1.6f, paced.GetComponent<hoMove>().tween.timeScale, 0.001f);
        EngineHost.Run(0.3f);
        // At 0.6 s, past the unit entry at 0.5 s, each unit's own tween runs at a scale of 2.
        Assert.Equal(2, down.GetComponent<hoMove>().tween.timeScale);
        // At twice the pace the short path ends at 0.75 s; the long one leaves the screen at 1.7 s, before its end at 3.5 s.
        EngineHost.Run(1.4f);
        // Each enemy fired OnDie once and was removed, so neither name is found any more.
        Assert.Equal(2, died);
        Assert.Equal(0, Count("Down") + Count("Across"));
    }

    [Fact]
    public void EnemyFlashesOnHitAndDiesOnceWithScoresLootAndItsRemotePart()
    {
        NPCRemote part = null;
        NPCControl shell = null;
        int exceptions = 0;
        // Counts only messages of type Exception, so an error thrown during setup shows up as a
        // number the next assertion can check.
        Application.logMessageReceived += (text, trace, type) => exceptions += type == LogType.Exception ? 1 : 0;
        Stage(() =>
        {
            npc = Npc("Npc", 30);
            npc.Rank = 2;
            npc.Scores = 50;
            npc.DmgMaterial = new Material();
            npc.HitSound = Sound("Hit");
            npc.ArtOfDie = Prefab("Blast");
            // The NPC's Rank is 2: the test expects this rank 2 Coin table to drop and the rank 3
            // Gem table below not to.
            Drops(npc, 2, Item("Coin"));
            Drops(npc, 3, Item("Gem"));
            part = Add<NPCRemote>("Part");
            part.transform.SetParent(npc.transform, false);
            // The part's own table has rank 3, yet its Bolt is expected to drop when the NPC dies.
            Drops(part, 3, Item("Bolt"));
            crate = Crate("Crate", 10);
            crate.MeleeDamage = 10;
            shell = Npc("Shell", 1);
            // DeactivateOnDie with an ArtOfDie that is a disabled child rather than a prefab, for
            // the last check.
            shell.DeactivateOnDie = true;
            shell.ArtOfDie = new GameObject("Wreck");
            shell.ArtOfDie.transform.SetParent(shell.transform, false);
            shell.ArtOfDie.SetActive(false);
        });
        // The part finds its NPC itself.
        Assert.Equal(0, exceptions);
        int died = 0;
        npc.OnDie += go => died++;
        // Contact with the crate costs the NPC the crate's MeleeDamage 10, and the crate is gone
        // by the end. 30 - 10 - 5 from the hit on the part leaves the 15 asserted next, so damage
        // dealt to the part reaches its NPC.
        EngineHost.Collide(npc.gameObject, crate.gameObject, Vector3.zero, Vector3.up);
        Hit(part, 5);
        Assert.Equal(15, npc.Health);
        Assert.True(Materials(npc) == 2 && Playing(npc.HitSound));
        // After 0.2 s the flash is over and the damage material has been taken off again.
        EngineHost.Run(0.2f);
        Assert.Equal(1, Materials(npc));
        // The first 15 kills it; the second lands on a dead NPC and must not add a second death or
        // more scores.
        Hit(npc, 15);
        Hit(npc, 15);
        // One frame lets the deaths and destructions take effect before anything is counted.
        EngineHost.Step(0.02f);
        Assert.True(died == 1 && StageEnviroment.DestroyEnemy == 1 && StageEnviroment.Scores == 50);
        // The score popup is the canvas's first child and shows the NPC's 50 points.
        Assert.Equal("+50", canvas.transform.GetChild(0).GetComponent<Text>().text);
        Assert.Equal(new[] { 1, 0, 1, 1 }, new[] { "Coin", "Gem", "Bolt", "Blast" }.Select(n => Count(n + "(Clone)")));
        Assert.Equal(0, Count("Npc") + Count("Part") + Count("Crate"));
        // One that is only deactivated shows its own wreck.
        Hit(shell, 1);
        Assert.True(!shell.gameObject.activeSelf && shell.ArtOfDie.activeInHierarchy);
    }

    [Fact]
    public void EnemyBanksIntoEachTurn()
    {
        Stage(() => npc = Npc("Npc", 10));
        float Turn(float yaw)
        {
            // Thirty frames of 0.02 s, each adding yaw degrees to the heading while keeping the
            // current roll, so the bank has time to settle.
            for (int i = 0; i < 30; i++)
            {
                npc.transform.rotation = Quaternion.Euler(0, npc.transform.eulerAngles.y + yaw, npc.transform.eulerAngles.z);
                EngineHost.Step(0.02f);
            }
            float roll = npc.transform.eulerAngles.z;
            // Euler angles come back between 0 and 360; mapping values above 180 to negative gives
            // a signed roll, so 315 becomes -45.
            return roll > 180 ? roll - 360 : roll;
        }
        // A right turn lowers the right side (negative roll), a left turn the left side.
        Assert.Equal(-45, Turn(2), 1);
        Assert.Equal(45, Turn(-2), 1);
    }

    [Fact]
    public void RankGivesTheEnemyItsStatsTurretAndColours()
    {
        NPCControl plain = null;
        Stage(() =>
        {
            npc = Npc("Npc", 1);
            npc.Rank = 5;
            npc.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { colors = new Color[3] };
            npc.SkinRender = new[] { npc.GetComponent<MeshRenderer>() };
            npc.ShildRender = new MeshRenderer[0];
            npc.SkinMat = new Material[0];
            npc.ColorSkin = npc.ColorParts = new[] { Color.red, Color.black };
            npc.Parts = new[] { Add<ParticleSystem>("Sparks") };
            // Two entries. Rank 5 lies past both, and the test expects the second entry's values:
            // ColorIdx 1 picks black from the two-colour arrays, and Turret is a Gun prefab.
            var ranks = new[] { new NPCRank { Health = 10 }, new NPCRank { MeleeDamage = 7, Health = 40, Speed = 3, ColorIdx = 1, Scores = 20, Turret = Prefab("Gun") } };
            npc.gameObject.AddComponent<RankChanger>().Rank = ranks;
            plain = Npc("Plain", 9);
            // Plain has no Rank set, and the test expects it to keep its own Health of 9 rather
            // than the first entry's 10.
            plain.gameObject.AddComponent<RankChanger>().Rank = ranks;
        });
        Assert.Equal(new[] { 7f, 40, 3, 20 }, new[] { npc.MeleeDamage, npc.Health, npc.Speed, npc.Scores });
        Assert.Equal(9, plain.Health);
        // Every vertex colour of the three-vertex mesh becomes the chosen colour, and so does the
        // particle start colour.
        Assert.All(npc.GetComponent<MeshFilter>().mesh.colors, c => Assert.Equal(Color.black, c));
        Assert.Equal(Color.black, npc.Parts[0].startColor);
        GameObject gun = npc.transform.GetChild(0).gameObject;
        // The turret is spawned as the NPC's first child and can be switched off and on again.
        npc.DeActivateTurrets();
        Assert.False(gun.activeSelf);
        npc.ActivateTurrets();
        Assert.True(gun.activeSelf && gun.name == "Gun(Clone)");
    }

    [Fact]
    public void LootDropsOneItemByItsPercentsAndGivesADroppedBonusItsRespawnCentre()
    {
        var box = new GameObject("Box");
        Loot bonus = null;
        Stage(() =>
        {
            // 100 identical tables on one object, each with a 20 percent Rare entry and an 80
            // percent Common entry.
            for (int i = 0; i < 100; i++)
                Drops(box.transform, 0, Item("Rare", 20), Item("Common", 80));
            crate = Prefab(Crate("Bonus", 10));
            crate.NotUseRespOnStart = false;
            // The 101st table drops a crate prefab with respawn placement switched on.
            bonus = Drops(box.transform, 1, new LootType { Drop = crate.gameObject, Percent = 100 });
            bonus.DropPoint = At(Add<Transform>("Point"), 2, 5);
            bonus.Offset = Vector3.right;
        });
        // The first 100 tables are called twice, once through Take and again through Concat, and
        // the crate table once. The 100 items counted next mean each table drops only once here.
        foreach (Loot l in box.GetComponents<Loot>().Take(100).Concat(box.GetComponents<Loot>()))
            l.DropLoot();
        // Exactly one entry per table here, never both and never none.
        Assert.Equal(100, Count("Rare(Clone)") + Count("Common(Clone)"));
        // About 20 of the 100 are expected to be Rare; the range 8 to 35 keeps random runs
        // passing.
        Assert.InRange(Count("Rare(Clone)"), 8, 35);
        EngineHost.Step(0.02f);
        // The dropped crate spawns at the drop point, x 2 and z 5, which it receives as its
        // respawn centre.
        Near(new Vector3(2, 0, 5), GameObject.Find("Bonus(Clone)").transform.position, 0.1f);
    }

    [Fact]
    public void BonusCrateSpawnsInAFreePlaceFlowsDownAndBreaksIntoCoinsFlyingOut()
    {
        Stage(() =>
        {
            // A rock of radius 1.5 at x -2, z 10 covers x from -3.5 to -0.5 next to the respawn
            // centre.
            At(Add<SphereCollider>("Rock"), -2, 10).radius = 1.5f;
            crate = Crate("Crate", 30);
            crate.NotUseRespOnStart = false;
            crate.RespLenght = 4;
            crate.RespCenter = new Vector3(0, 0, 10);
            crate.Scores = 10;
            crate.loot = Prefab(Add<CoinBonus>("Coin")).gameObject;
            crate.Count = 4;
            crate.MinSpeed = crate.MaxSpeed = 3;
            crate.Drag = 0.5f;
            crate.Force = 0;
            Drops(crate, 0, Item("Gem"));
        });
        // The test expects the crate at positive x, within RespLenght 4 of the centre and clear of
        // the rock on the negative side.
        Assert.InRange(crate.transform.position.x, 0.1f, 4);
        EngineHost.Run(1);
        // After one second the crate has moved from z 10 down to z 8.
        Assert.Equal(8, crate.transform.position.z, 1);
        Hit(crate, 10);
        Assert.Equal(2, Materials(crate));
        // 10 + 20 uses up its 30 health and breaks it.
        Hit(crate, 20);
        CoinBonus[] coins = UnityEngine.Object.FindObjectsOfType<CoinBonus>();
        // The Count of 4 coins each leave in a different direction.
        Assert.Equal(4, coins.Select(c => c.Velosity.normalized).Distinct().Count());
        EngineHost.Step(0.02f);
        // Starting at speed 3 with Drag 0.5, each coin moves at 1.5 one frame later.
        Assert.All(coins, c => Assert.Equal(1.5f, c.Velosity.magnitude, 3));
        // The ship is moved onto the first coin, and the tally of 4 that follows shows all four
        // are collected.
        At(ship, coins[0].transform.position.x, coins[0].transform.position.z);
        EngineHost.Step(0.02f);
        Assert.Equal(4, StageEnviroment.Coins);
        // Breaking also adds the crate's 10 scores and drops its Gem table once.
        Assert.True(StageEnviroment.Scores == 10 && Count("Gem(Clone)") == 1 && Count("Crate") == 0);
    }

    /// <summary>
    /// Builds an asteroid on a Rigidbody that stays where it is placed, with its crate speed fixed
    /// at 2.
    /// </summary>
    static Asteroid Rock(string name)
    {
        var rock = Add<Rigidbody>(name).gameObject.AddComponent<Asteroid>();
        rock.NotUseRespOnStart = true;
        rock.MinCrateSpeed = rock.MaxCrateSpeed = 2;
        return rock;
    }

    [Fact]
    public void AsteroidMovesByItsRigidbodyIsHitOnlyOnScreenAndBreaksIntoCoinsAndOutwardPieces()
    {
        Asteroid rock = null;
        Stage(() =>
        {
            rock = At(Rock("Rock"), 0, 12);
            rock.loot = Prefab(Add<CoinBonus>("Coin")).gameObject;
            rock.Count = 3;
            var blast = Add<AsteroidBlast>("Blast");
            foreach (int x in new[] { 1, -1 })
            {
                Asteroid piece = Rock("Piece");
                piece.transform.SetParent(blast.transform, false);
                piece.transform.localPosition = new Vector3(x, 0, 0);
            }
            rock.ArtOfDie = Prefab(blast).gameObject;
        });
        Hit(rock, 60);
        Assert.Equal(50, rock.Health);
        EngineHost.Run(0.5f);
        // At speed 2 for 0.5 s the rock moves about 1 unit down from z 12; the value is checked to
        // one decimal.
        Assert.Equal(10.96f, rock.transform.position.z, 1);
        // The second 60 is more than the remaining 50 and breaks it into Count 3 coins.
        Hit(rock, 60);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<CoinBonus>().Length);
        EngineHost.Run(0.2f);
        Asteroid[] pieces = UnityEngine.Object.FindObjectsOfType<Asteroid>();
        Assert.True(pieces.Length == 2 && Count("Blast(Clone)") == 0);
        // Each piece has been unparented from the removed blast and moves outward: its velocity x
        // has the same sign as its position x, since the pieces sat at x 1 and -1.
        Assert.All(pieces, p => Assert.True(p.transform.parent == null && p.GetComponent<Rigidbody>().velocity.x * p.transform.position.x > 0));
    }

    [Fact]
    public void MeteorGrabsTheShipIsPulledAlongBreaksOffOnAJerkAndKillsWhatItHits()
    {
        MeteorController meteor = null;
        Stage(() =>
        {
            meteor = At(Add<MeteorController>("Meteor"), 0, -6.5f);
            // One object serves as both Grab and Rope.
            meteor.Grab = meteor.Rope = new GameObject("Rope");
            meteor.Glou = new GameObject("Glou");
            meteor.Glou.SetActive(false);
            npc = Npc("Npc", 50);
            npc.gameObject.layer = 9;
            npc.MeleeDamage = 100;
            crate = Crate("Crate", 10);
        });
        // At 0.9 s the glow is still off; by 1.2 s the meteor has grabbed the ship.
        EngineHost.Run(0.9f);
        Assert.False(meteor.Glou.activeSelf);
        EngineHost.Run(0.3f);
        Assert.True(meteor.Glou.activeSelf);
        // 3 units of steady movement over half a second drag the meteor along, and the glow stays
        // on.
        for (int i = 0; i < 30; i++)
        {
            ship.transform.position += Vector3.right * 0.1f;
            EngineHost.Step(1 / 60f);
        }
        Assert.True(meteor.Glou.activeSelf && meteor.transform.position.x > 0.5f);
        // A 5-unit jump within one frame is the jerk that breaks the hold.
        ship.transform.position += Vector3.right * 5;
        EngineHost.Step(1 / 60f);
        Assert.False(meteor.Glou.activeSelf);
        EngineHost.Collide(meteor.gameObject, npc.gameObject, Vector3.zero, Vector3.up);
        EngineHost.Collide(meteor.gameObject, crate.gameObject, Vector3.zero, Vector3.up);
        EngineHost.Step(0.02f);
        // Hitting the NPC counts one destroyed enemy and hitting the crate removes it; the
        // meteor's health is expected to read 800 afterwards.
        Assert.True(StageEnviroment.DestroyEnemy == 1 && Count("Crate") == 0 && meteor.Health == 800);
    }

    [Fact]
    public void FountainStreamsCoinsAndCrystalsMagnetsThemToTheShipAndCreditsTheStage()
    {
        FontainOfCoins fountain = null;
        Stage(() =>
        {
            // With ModList entry 1 given a point, the test expects the box to yield its Spare drop
            // and no Box clone.
            Data().ModList[1].Points = 1;
            fountain = Add<FontainOfCoins>("Fountain");
            fountain.Source = At(Add<Transform>("Source"), 0, 5);
            fountain.Destination = fountain.transform;
            fountain.Radius = 1;
            // Count 4 coin objects stream out, carrying CoinsAmound 100 in total, along with 2
            // crystals.
            fountain.Count = 4;
            fountain.CoinsAmound = 100;
            fountain.CrystalAmound = 2;
            fountain.TimeStream = 0.4f;
            fountain.IsWin = true;
            fountain.Coin = new[] { Prefab(Add<CoinBonus>("Coin")).gameObject };
            fountain.Crystal = new[] { Prefab(Add<CoinBonus>("Crystal")).gameObject };
            var box = Prefab(Add<SpecialLoot>("Box"));
            fountain.Box = box.gameObject;
            box.gameObject.AddComponent<CoinBonus>();
            box.Mod = ModsType.RailGunDamage;
            box.DropIfModEnabled = Prefab(Add<CoinBonus>("Spare")).gameObject;
        });
        EngineHost.Run(0.5f);
        Assert.Equal(new[] { 4, 2, 1, 0 }, new[] { "Coin", "Crystal", "Spare", "Box" }.Select(n => Count(n + "(Clone)")));
        // Streaming is under way, and nothing is credited until the items reach the ship.
        Assert.True(FontainOfCoins.isWork && StageEnviroment.Coins == 0);
        // The box comes at a tenth of the pace: its magnet takes 10 s.
        EngineHost.Run(14);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<CoinBonus>());
        // Everything has been collected: 100 coins and 2 crystals are credited, IsWin has set the
        // win flag, and the fountain has stopped working and been removed.
        Assert.True(StageEnviroment.Coins == 100 && StageEnviroment.Crystals == 2 && StageEnviroment.Win && !FontainOfCoins.isWork);
        Assert.Equal(0, Count("Fountain"));
    }

    [Fact]
    public void FinalCrateSlidesInStopsTakesDamageAndDiesWithLootAndTheBossKill()
    {
        FinalCrate final = null;
        Stage(() =>
        {
            // Starts at z 12 with one material and a collider.
            final = At(Add<MeshRenderer>("Final"), 0, 12).gameObject.AddComponent<FinalCrate>();
            final.GetComponent<MeshRenderer>().sharedMaterial = new Material();
            final.gameObject.AddComponent<SphereCollider>();
            final.Health = 20;
            final.isBoss = true;
            final.ArtOfDie = Prefab("Blast");
            Drops(final, 0, Item("Prize"));
        });
        // While it slides in, GameOver.Wait is set and its collider is off.
        Assert.True(GameOver.Wait && !final.GetComponent<Collider>().enabled);
        EngineHost.Run(5);
        // After 5 s it has stopped just short of z 3, with zero speed and its collider back on.
        Assert.InRange(final.transform.position.z, 2.9f, 3);
        Assert.True(final.CrateSpeed == 0 && final.GetComponent<Collider>().enabled);
        Hit(final, 5);
        Assert.Equal(2, Materials(final));
        // 5 + 15 uses up its 20 health; because isBoss is set, the kill counts in KillBoss.
        Hit(final, 15);
        EngineHost.Step(0.02f);
        Assert.True(StageEnviroment.KillBoss == 1 && Count("Final") == 0 && Count("Blast(Clone)") == 1 && Count("Prize(Clone)") == 1);
    }

    [Fact]
    public void TurretGrowsWhilePumpingShootsThenWaitsForTheShipInItsLineOfSight()
    {
        Turret gun = null;
        ObjectScale charge = null;
        Stage(() =>
        {
            gun = At(Add<Turret>("Gun"), 0, 5);
            // Turned 180 degrees, the turret faces -z, toward the ship below it.
            gun.transform.rotation = Quaternion.Euler(0, 180, 0);
            gun.TimePumping = 0.5f;
            gun.TimeForShooting = 0.25f;
            gun.ShootDelay = 0.1f;
            gun.Bullet = Prefab(Add<Bullet>("Shot"));
            gun.Bullet.Damage = 100;
            charge = gun.gameObject.AddComponent<ObjectScale>();
            charge.Turret = gun;
            charge.Art = new GameObject("Art");
            charge.MinScale = Vector3.one;
            charge.MaxScale = Vector3.one * 3;
            charge.ArtOfDie = Prefab("Flash");
            var sight = gun.gameObject.AddComponent<ActivateOnLineSign>();
            sight.Script = gun;
            // A 30 degree sight cone. From the gun at (0, 5) the ship at (20, -8) is offset by
            // (20, -13), about 57 degrees off the -z heading, so it starts out of sight.
            sight.Angle = 30;
        });
        At(ship, 20, -8);
        EngineHost.Run(0.25f);
        Assert.Equal(TurretState.Pump, gun._state);
        // Halfway through the 0.5 s pump, the art's scale is halfway from 1 to 3.
        Near(Vector3.one * 2, charge.Art.transform.localScale, 0.2f);
        EngineHost.Run(0.8f);
        Assert.True(gun._state == TurretState.End && !gun.enabled);
        // The pump ends with one Flash, and 0.25 s of shooting with a 0.1 s delay fits three
        // shots.
        Assert.True(Count("Flash(Clone)") == 1 && Count("Shot(Clone)") == 3);
        GameObject shot = GameObject.Find("Shot(Clone)");
        Assert.True(shot.transform.position.z < 0);
        // One shot with damage 100 hits the ship.
        EngineHost.Collide(shot, ship.gameObject, ship.transform.position, Vector3.up);
        EngineHost.Run(1.1f);
        float time = StageEnviroment.Time;
        EngineHost.Run(0.5f);
        // The ship is dead, the stage is lost and its clock has stopped; the shot that hit is
        // gone, leaving two.
        Assert.True(ship._health <= 0 && StageEnviroment.Lose && StageEnviroment.Time == time && Count("Shot(Clone)") == 2);
        // At (0, -8) the ship is straight ahead, 0 degrees off the heading, so the sight
        // re-enables the turret and it pumps again.
        At(ship, 0, -8);
        EngineHost.Run(0.05f);
        Assert.True(gun.enabled && gun._state == TurretState.Pump);
    }

    [Fact]
    public void MirrorMoveFollowsTheCameraByItsFactors()
    {
        MirrorMove sky = null;
        Stage(() =>
        {
            sky = Add<MirrorMove>("Sky");
            sky.transform.position = new Vector3(0, -5, 30);
            sky.Kf = sky.KfRot = 0.5f;
        });
        CameraSlider.Instance.transform.position = new Vector3(4, 20, 0);
        CameraSlider.Instance.transform.rotation = Quaternion.Euler(30, 10, 0);
        EngineHost.Step(0.02f);
        // Half the camera's x of 4 gives 2; y and z keep the sky's own values.
        Near(new Vector3(2, -5, 30), sky.transform.position);
        // Half the camera's pitch of 30 gives 15, while the yaw of 10 is expected unchanged.
        Near(new Vector3(15, 10, 0), sky.transform.eulerAngles, 0.01f);
    }
}
