/*
 * Checks the scripts by playing the example's scene in fixed 0.1 s frames and asserting the state
 * they change. The engine keeps its objects, keys, coroutines and overlaps in static fields, so
 * the constructor resets it and rebuilds the scene for every test. The assembly attribute turns
 * off parallel runs that would share that state. Time only moves through Wait, and Press runs one
 * frame with the key down, because the engine clears keys at the end of each frame.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's school scene, as the example joins the scripts.
/// </summary>
public class SchoolTests
{
    public SchoolTests()
    {
        Engine.Reset();
        School.Build();
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    static void Wait(float seconds) => School.Wait(seconds);

    static void Press(KeyCode key)
    {
        Engine.Press(key);
        Engine.Frame(0.1f);
    }

    static void Move(string name, float x, float z) => GameObject.Find(name).transform.position = new Vector3(x, 0, z);

    /// <summary>
    /// Lets the female student reach her locker, then presses F beside her.
    /// </summary>
    static KillScript Kill()
    {
        // Wait(4.5) lets the student, walking at speed 1 from (10, 0, 0), reach her locker at (10,
        // 0, 4). The player is then put 0.5 from her, at (10, 0, 4.5), and F is pressed.
        KillScript kill = Get<KillScript>("FemaleStudent");
        Wait(4.5f);
        Move("Yandere", 10, 4.5f);
        Press(KeyCode.F);
        return kill;
    }

    [Fact]
    public void KillRunsTheWholeTimelineOnlyFromCloseBy()
    {
        KillScript kill = Get<KillScript>("FemaleStudent");
        // The player still stands at the origin, 10 units from the student, so this F must change
        // nothing.
        Press(KeyCode.F);
        Wait(2);
        Assert.False(kill.YS_Stab.isPlaying);
        Assert.True(kill.StudentMovement.enabled);

        Kill();
        Assert.True(kill.StudentMovement.isStopped);
        // KillSpot is 0.5 along z from the player at (10, 0, 4.5), so the student ends at (10, 0,
        // 5).
        Assert.Equal(kill.KillSpot.position, kill.transform.position);
        Assert.Equal(180, kill.transform.rotation.eulerAngles.y);
        Assert.True(kill.StudentAnims["f02_defend_00"].enabled);
        Assert.True(kill.YandereAnims["f02_stab_00"].enabled);
        // These waits trace the timeline from the F frame. The stab comes by 0.4 s, blood, pose
        // and music by 0.6 s, and ragdoll and death by 1.0 s. The notification hides between 2.4
        // and 2.5 s, and the laughs start at 7.5, 12.5 and 17.5 s.
        Wait(0.4f);
        Assert.True(kill.StudentAnims["f02_down_22"].enabled);
        Assert.False(kill.StudentAnims["f02_defend_00"].enabled);
        Assert.True(kill.YS_Stab.isPlaying);
        Assert.False(kill.BloodSplater.activeSelf);
        Wait(0.2f);
        Assert.True(kill.BloodSplater.activeSelf);
        Assert.True(kill.LowerGUI.activeSelf);
        Assert.True(kill.YandereAnims["f02_yanderePose_00"].enabled);
        Assert.Equal(0, kill.Full.volume);
        Assert.Equal(0.9f, kill.Insane.volume);
        Assert.False(kill.isDead);
        Wait(0.4f);
        Assert.False(kill.StudentAnims.enabled);
        Assert.False(kill.StudentAnims["f02_down_22"].enabled);
        Assert.All(kill.RagdollCollision, c => Assert.True(c.enabled));
        Assert.All(kill.RagdollRigidbody, r => Assert.False(r.isKinematic));
        Assert.False(kill.StudentMovement.enabled);
        Assert.True(kill.isDead);
        Assert.True(kill.NotificationManager.activeSelf);
        Wait(1.4f);
        Assert.True(kill.NotificationManager.activeSelf);
        Wait(0.1f);
        Assert.False(kill.NotificationManager.activeSelf);
        foreach (AudioSource laugh in new[] { kill.YandereLaugth1, kill.YandereLaugth2, kill.YandereLaugth3 })
        {
            Wait(4.9f);
            Assert.False(laugh.isPlaying);
            Wait(0.1f);
            Assert.True(laugh.isPlaying);
        }
    }

    [Fact]
    public void StudentWalksToHerLockerThenIdlesFacingIt()
    {
        StudentScript student = Get<StudentScript>("FemaleStudent");
        Animation anims = student.GetComponent<Animation>();
        Wait(2);
        Assert.Equal(1, student.StudentMovement.speed);
        // At speed 1 for 2 s she is halfway, at (10, 0, 2). Comparing two-decimal strings keeps
        // drift from twenty float steps from failing the check.
        Assert.Equal(new Vector3(10, 0, 2).ToString(), student.transform.position.ToString());
        Assert.True(anims["f02_walk_00"].enabled);
        // After 4.1 s in all, the stub agent has landed exactly on the locker spot, so exact
        // equality holds.
        Wait(2.1f);
        Assert.Equal(student.LockerSpot.position, student.transform.position);
        Assert.True(anims["f02_idle_00"].enabled);
        Assert.False(anims["f02_walk_00"].enabled);
        Assert.Equal(90, student.transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void CouncilStudentPushesThePlayerAway()
    {
        PushOnContact push = Get<PushOnContact>("CouncilStudent");
        StudentScript council = push.GetComponent<StudentScript>();
        PlayerController player = Get<PlayerController>("Yandere");
        Wait(0.1f);
        // At (0, 0, -9) the player is 1 unit from the council student, inside 1 + 0.3, so the next
        // frame starts the push.
        Move("Yandere", 0, -9);
        Wait(0.1f);
        Assert.False(player.enabled);
        Assert.False(council.enabled);
        // They face each other: the player looks towards -z (180 degrees) and the council student
        // towards +z (0).
        Assert.Equal(180, player.transform.rotation.eulerAngles.y);
        Assert.Equal(0, council.transform.rotation.eulerAngles.y);
        Assert.True(push.NPCAnim["f02_pushCouncilCasual_00"].enabled);
        Assert.True(push.PlayerAnim["dodge_00"].enabled);
        Wait(1);
        Assert.True(player.enabled);
        Assert.True(council.enabled);
        Assert.True(push.NPCAnim["f02_idleCouncilCasual_00"].enabled);
        Assert.True(push.enabled);
        // Leaving the trigger turns the push script off, so entering again leaves the player in
        // control.
        Move("Yandere", 0, 0);
        Wait(0.1f);
        Assert.False(push.enabled);
        Move("Yandere", 0, -9);
        Wait(0.1f);
        Assert.True(player.enabled);
    }

    [Fact]
    public void HairSwapsOnceOnly()
    {
        PressHForHairStyle hair = Get<PressHForHairStyle>("Yandere");
        Wait(0.1f);
        Assert.True(hair.OldHair.activeSelf);
        Assert.False(hair.NewHair.activeSelf);
        Press(KeyCode.H);
        Assert.False(hair.OldHair.activeSelf);
        Assert.True(hair.NewHair.activeSelf);
        Press(KeyCode.H);
        Assert.False(hair.OldHair.activeSelf);
        Assert.True(hair.NewHair.activeSelf);
    }

    [Fact]
    public void CrushMakesThePlayerShyAndNoticesHerOnF()
    {
        SenpaiScript senpai = Get<SenpaiScript>("Crush");
        RPG_Camera rpgCamera = Get<RPG_Camera>("MainCamera");
        Wait(0.1f);
        // Sets the GUI and music as they stand after a kill, so the test sees the crush's trigger
        // undo them.
        senpai.LowerGUI.SetActive(true);
        senpai.Full.volume = 0;
        senpai.Insane.volume = 0.9f;
        // At (-9, 0, 0) the player is 1 unit from the crush, inside 1.5 + 0.3.
        Move("Yandere", -9, 0);
        Wait(0.1f);
        Assert.True(senpai.HeartYandere.isPlaying);
        Assert.True(senpai.YandereAnim["f02_shy_00"].enabled);
        Assert.Equal(2, senpai.YandereAnim["f02_shy_00"].layer);
        Assert.Equal(1, senpai.Full.volume);
        Assert.Equal(0, senpai.Insane.volume);
        Assert.False(senpai.LowerGUI.activeSelf);
        Assert.True(senpai.PinkGUI.activeSelf);
        Wait(1);
        Assert.True(rpgCamera.enabled);
        Assert.False(senpai.NoticedSound.isPlaying);

        Move("Yandere", 0, 0);
        Wait(0.1f);
        Assert.False(senpai.HeartYandere.isPlaying);
        Assert.False(senpai.YandereAnim["f02_shy_00"].enabled);
        Assert.False(senpai.PinkGUI.activeSelf);

        Move("Yandere", -9, 0);
        // Re-entering and pressing F happen in the same frame, but the camera is only handed over
        // one frame later.
        Press(KeyCode.F);
        Wait(0.1f);
        Assert.True(rpgCamera.enabled);
        Wait(0.1f);
        Assert.False(rpgCamera.enabled);
        Assert.True(senpai.NoticedSound.isPlaying);
        Assert.True(senpai.SenpaiAnim["scaredIdle_01"].enabled);
        Assert.Equal(senpai.SenpaiNoticedCamPos.position, senpai.MainCamera.transform.position);
        Assert.Equal(180, senpai.MainCamera.transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void PathfinderWalksToItsDestinationAndStandsThere()
    {
        StudentPathfinding path = Get<StudentPathfinding>("Pathfinder");
        // The destination is 6 units away. AtDestination must turn true between 4.9 and 5.1 s,
        // with the pathfinder standing on the destination.
        Wait(0.1f);
        Assert.Equal(1, path.NpcAgent.speed);
        Assert.True(path.NpcAnimation["walk_00"].enabled);
        Wait(4.8f);
        Assert.False(path.AtDestination);
        Wait(0.2f);
        Assert.True(path.AtDestination);
        Assert.False(path.Walk);
        Assert.Equal(path.Destination.position, path.transform.position);
        Assert.True(path.NpcAnimation["idle_00"].enabled);
        Assert.False(path.NpcAnimation["walk_00"].enabled);
    }

    [Fact]
    public void PathfinderRunsWhenRunIsSetAndStopsWhenTold()
    {
        StudentPathfinding path = Get<StudentPathfinding>("Pathfinder");
        path.Run = true;
        Wait(0.1f);
        Assert.Equal(4, path.NpcAgent.speed);
        Assert.True(path.NpcAnimation["run_00"].enabled);
        // The stub agent doesn't move stopped agents, so the position must stay fixed for the
        // following second.
        path.StopPathfinding();
        Vector3 stoppedAt = path.transform.position;
        Wait(1);
        Assert.True(path.NpcAgent.isStopped);
        Assert.Equal(stoppedAt, path.transform.position);
    }

    [Fact]
    public void WandererVisitsTheSpotsInOrderAndIdlesAtEach()
    {
        WanderScript wander = Get<WanderScript>("Wanderer");
        NavMeshAgent agent = wander.GetComponent<NavMeshAgent>();
        Animation anims = wander.GetComponent<Animation>();
        // Spot 0 is the start, so the visits go to 1, then 2, then back to 0. Each leg gets up to
        // 40 frames to stop, and 1.9 s later, inside the 2 s idleTimer, the wanderer must still
        // stand at that spot.
        foreach (int spot in new[] { 1, 2, 0 })
        {
            Wait(0.1f);
            Assert.Same(wander.wanderSpots[spot], wander.currentWanderSpot);
            Assert.True(anims["walk_00"].enabled);
            for (int frame = 0; frame < 40 && !agent.isStopped; frame++)
            {
                Wait(0.1f);
            }
            Assert.True(Vector3.Distance(wander.wanderSpots[spot].position, wander.transform.position) < 0.5f);
            Assert.True(anims["idle_00"].enabled);
            Wait(1.9f);
            Assert.True(agent.isStopped);
            Assert.Same(wander.wanderSpots[spot], wander.currentWanderSpot);
        }
    }

    [Fact]
    public void WeaponIsTakenOnlyFromNearFollowsTheHandAndDrops()
    {
        Weapon weapon = Get<Weapon>("Yandere");
        // From the origin the knife is 3 units away.
        Press(KeyCode.E);
        Assert.Null(weapon.weapon.transform.parent);
        Assert.False(weapon.WeaponPickUpSound.isPlaying);

        Move("Yandere", 2, 0);
        Wait(0.1f);
        Press(KeyCode.E);
        Assert.Same(weapon.hand, weapon.weapon.transform.parent);
        Assert.Equal(weapon.HandItemPosition.transform.position, weapon.weapon.transform.position);
        Assert.True(weapon.WeaponRB.isKinematic);
        Assert.False(weapon.weaponcollider.enabled);
        Assert.True(weapon.WeaponPickUpSound.isPlaying);
        Assert.True(weapon.PlayerAnim["f02_fist_00"].enabled);
        Move("Yandere", 7, 5);
        // No frame runs after the move: the knife follows through its parent, the hand at (7.3, 1,
        // 5.2), plus its own 0.1 offset along z.
        Assert.Equal(new Vector3(7.3f, 1, 5.3f).ToString(), weapon.weapon.transform.position.ToString());

        Press(KeyCode.R);
        Assert.Null(weapon.weapon.transform.parent);
        Assert.False(weapon.WeaponRB.isKinematic);
        Assert.True(weapon.weaponcollider.enabled);
        Assert.False(weapon.PlayerAnim["f02_fist_00"].enabled);
    }

    [Fact]
    public void ClockRollsMinutesIntoHours()
    {
        Clock clock = Get<Clock>("Clock");
        // 59.5 s at one minute per second gives 59 minutes, so 6:59. The half-second margins keep
        // drift in the summed 0.1 s steps from moving a minute across the check.
        Wait(59.5f);
        Assert.Equal((6, 59), (clock.currentHour, clock.currentMinute));
        Wait(1);
        Assert.Equal((7, 0), (clock.currentHour, clock.currentMinute));
    }

    [Fact]
    public void ScaredStudentWhoSeesTheBodyFreezesThenSprintsHome()
    {
        StudentScript male = Get<StudentScript>("MaleStudent");
        Animation anims = male.GetComponent<Animation>();
        // The kill leaves the ragdoll spheres at (10, 1, 5), about 2.24 from the male at (12, 0,
        // 5) and inside his field zone of 3. He must freeze by 1.1 s, then sprint between 6.0 and
        // 6.1 s.
        Kill();
        Wait(1.1f);
        Assert.True(anims["idle_00"].enabled);
        Assert.True(male.StudentMovement.isStopped);
        Wait(4.9f);
        Assert.False(anims["sprint_00"].enabled);
        Wait(0.1f);
        Assert.True(anims["sprint_00"].enabled);
        Assert.False(male.StudentMovement.isStopped);
        Assert.Equal(2.85f, male.StudentMovement.speed);
        Assert.Equal(male.HomeSpot.position, male.StudentMovement.destination);
        // HomeSpot is at (30, 0, 5), so once he has sprinted, his x has grown past 12.
        Assert.True(male.transform.position.x > 12);
    }

    [Fact]
    public void StudentNotScaredOfMurderStaysWhereHeIs()
    {
        StudentScript male = Get<StudentScript>("MaleStudent");
        // The same kill with ScaredOfMurder off must leave him where he stood, without the idle
        // clip, after 7 s.
        male.ScaredOfMurder = false;
        Kill();
        Wait(7);
        Assert.False(male.GetComponent<Animation>()["idle_00"].enabled);
        Assert.False(male.StudentMovement.isStopped);
        Assert.Equal(new Vector3(12, 0, 5), male.transform.position);
    }
}
