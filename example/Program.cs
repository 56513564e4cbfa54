// The start: plays the engine's part. It builds the school scene in code, then reads commands from
// standard input and runs the frames, 0.1 s each.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

// Every object is created once here, before any command is read. The move and where commands find
// objects by name, and this loop never resets the engine.
School.Build();
// Reads until ReadLine returns null at the end of input. A bad line only prints a message, and the
// loop goes on to the next line.
for (string line; (line = Console.ReadLine()) != null;)
{
    // RemoveEmptyEntries lets words be split by several spaces. A blank line gives an empty array,
    // so FirstOrDefault yields null and the help line is printed.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        // Matches the first word and the word count together. A known command with the wrong
        // number of arguments, such as "wait" alone, falls to the default case.
        switch ((words.FirstOrDefault(), words.Length))
        {
            case ("move", 5):
                // Sets the world position at once, without running a frame. Children follow
                // because the stub transform keeps their offsets, and triggers only react on the
                // next frame.
                Named(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            case ("press", 2):
                // The key name is parsed ignoring case, so "press f" gives KeyCode.F. The key is
                // only queued, so a wait must follow before any script sees it.
                Engine.Press(Enum.TryParse(words[1], true, out KeyCode key) ? key : throw new ArgumentException("No key " + words[1]));
                break;
            case ("wait", 2):
                // "wait 1" runs ten frames of 0.1 s; School.Wait decides how the count is rounded.
                School.Wait(Number(words[1]));
                break;
            case ("where", 2):
                Transform place = Named(words[1]).transform;
                // Prints the position with two decimals and the heading about the vertical axis in
                // whole degrees, for example "Yandere at (0.00, 0.00, 0.00) facing 0".
                Console.WriteLine($"{words[1]} at {place.position} facing {place.rotation.eulerAngles.y:0}");
                break;
            default:
                Console.WriteLine("Commands: move NAME x y z, press KEY, wait SECONDS, where NAME");
                break;
        }
    }
    catch (ArgumentException e)
    {
        // Unknown names, bad numbers and unknown keys all arrive here as ArgumentException; only
        // the message is printed.
        Console.WriteLine(e.Message);
    }
}

// GameObject.Find only sees active objects, so a hidden object such as PinkGUI counts as missing
// here.
static GameObject Named(string name) => GameObject.Find(name) ?? throw new ArgumentException("No object " + name);
// float.TryParse reads the current culture's number format, and text that fails to parse becomes
// an ArgumentException for the loop to print.
static float Number(string text) => float.TryParse(text, out float number) ? number : throw new ArgumentException("Not a number: " + text);

/// <summary>
/// The school scene, wired as the engine's scene would be; the tests build the same.
/// </summary>
public static class School
{
    /// <summary>
    /// Runs the frames of 0.1 s that fill the given time.
    /// </summary>
    public static void Wait(float seconds)
    {
        // The 0.05 margin rounds to the nearest whole number of frames and absorbs float drift
        // from the repeated subtraction. So 0.4 runs four frames, 0.06 runs one, and 0.04 runs
        // none.
        for (float left = seconds; left > 0.05f; left -= 0.1f)
        {
            Engine.Frame(0.1f);
        }
    }

    /// <summary>
    /// Engine.Frame calls Awake, Start and Update on scripts in the order their objects and
    /// components are created here.
    /// </summary>
    public static void Build()
    {
        // Position is set before the parent, and the parent setter keeps the world position, so x,
        // y and z are world coordinates. For example, HandItemPosition at (0.3, 1, 0.3) under
        // RightHand at (0.3, 1, 0.2) is stored as an offset of (0, 0, 0.1).
        GameObject Make(string name, float x, float y, float z, Transform parent = null)
        {
            GameObject thing = new GameObject(name);
            thing.transform.position = new Vector3(x, y, z);
            thing.transform.parent = parent;
            return thing;
        }
        // Each sound gets its own object at the origin, named so that the engine's printed lines
        // say which sound changed.
        AudioSource Sound(string name) => Make(name, 0, 0, 0).AddComponent<AudioSource>();
        // The trigger flag matters to the engine: spheres on two different objects are reported as
        // touching only when at least one of them is a trigger.
        SphereCollider Sphere(GameObject body, float radius, bool trigger)
        {
            SphereCollider sphere = body.AddComponent<SphereCollider>();
            sphere.radius = radius;
            sphere.isTrigger = trigger;
            return sphere;
        }

        Clock clock = Make("Clock", 0, 0, 0).AddComponent<Clock>();
        GameObject camera = Make("MainCamera", 0, 3, -6);
        camera.AddComponent<RPG_Camera>();
        AudioSource full = Sound("Full");
        AudioSource insane = Sound("Insane");
        // Both music tracks play from the start, and only their volumes decide which one is heard:
        // Full at 1 and Insane at 0.
        full.Play();
        insane.Play();
        insane.volume = 0;
        GameObject lowerGUI = Make("LowerGUI", 0, 0, 0);
        GameObject pinkGUI = Make("PinkGUI", 0, 0, 0);
        // A hidden object is skipped both by GameObject.Find and by the engine's frame loop.
        pinkGUI.SetActive(false);

        GameObject yandere = Make("Yandere", 0, 0, 0);
        yandere.tag = "Player";
        YandereScript yandereScript = yandere.AddComponent<YandereScript>();
        yandere.AddComponent<PlayerController>();
        Animation yandereAnim = yandere.AddComponent<Animation>();
        // This body sphere is not a trigger, so it only registers against the trigger spheres
        // below. With radius 0.3 it overlaps the crush's 1.5 sphere within 1.8, the council's 1
        // sphere within 1.3 and the male's 3 sphere within 3.3.
        SphereCollider yandereBody = Sphere(yandere, 0.3f, false);
        Transform hips = Make("Hips", 0, 1, 0, yandere.transform).transform;
        Transform spine = Make("Spine", 0, 1.3f, 0, yandere.transform).transform;
        Transform hand = Make("RightHand", 0.3f, 1, 0.2f, yandere.transform).transform;
        // The knife lies 3 units from the player's start, with no parent.
        GameObject knife = Make("Knife", 3, 0, 0);
        Weapon weapon = yandere.AddComponent<Weapon>();
        weapon.weapon = knife;
        weapon.hand = hand;
        weapon.MyHand = hand;
        weapon.HandItemPosition = Make("HandItemPosition", 0.3f, 1, 0.3f, hand);
        weapon.WeaponRB = knife.AddComponent<Rigidbody>();
        weapon.weaponcollider = Sphere(knife, 0.1f, false);
        weapon.WeaponPickUpSound = Sound("PickUpSound");
        weapon.PlayerAnim = yandereAnim;
        PressHForHairStyle hair = yandere.AddComponent<PressHForHairStyle>();
        hair.OldHair = Make("OldHair", 0, 1.6f, 0, yandere.transform);
        hair.NewHair = Make("NewHair", 0, 1.6f, 0, yandere.transform);
        yandere.AddComponent<SanityScript>();

        StudentScript Student(string name, float x, float z)
        {
            GameObject body = Make(name, x, 0, z);
            body.AddComponent<NavMeshAgent>();
            body.AddComponent<Animation>();
            StudentScript student = body.AddComponent<StudentScript>();
            student.ClockManager = clock;
            student.YandereScript = yandereScript;
            // Clips carry only a name, because the stub Animation looks up states by that string.
            student.walkAnimationFemale = new AnimationClip { name = "f02_walk_00" };
            student.idleAnimationFemale = new AnimationClip { name = "f02_idle_00" };
            student.walkAnimationMale = new AnimationClip { name = "walk_00" };
            student.idleAnimationMale = new AnimationClip { name = "idle_00" };
            return student;
        }

        StudentScript female = Student("FemaleStudent", 10, 0);
        female.FemaleStudent = true;
        female.LockerSpot = Make("LockerSpot", 10, 0, 4).transform;
        female.LockerSpot.rotation = Quaternion.Euler(0, 90, 0);
        female.SpeechLines = Make("SpeechLines", 10, 2, 0, female.transform);
        KillScript kill = female.gameObject.AddComponent<KillScript>();
        kill.Female = true;
        kill.Student = female;
        kill.StudentMovement = female.GetComponent<NavMeshAgent>();
        kill.StudentAnims = female.GetComponent<Animation>();
        kill.YandereChan = yandereScript;
        kill.YandereAnims = yandereAnim;
        kill.YandereHips = hips;
        // KillSpot sits 0.5 along z from the player and moves with the player. Its rotation of 180
        // stays as set, because stub rotations don't follow the parent.
        kill.KillSpot = Make("KillSpot", 0, 0, 0.5f, yandere.transform).transform;
        kill.KillSpot.rotation = Quaternion.Euler(0, 180, 0);
        kill.LowerGUI = lowerGUI;
        kill.BloodSplater = Make("BloodSplatter", 0, 0, 0);
        kill.NotificationManager = Make("Notification", 0, 0, 0);
        kill.YS_Stab = Sound("Stab");
        kill.YandereLaugth1 = Sound("Laugh1");
        kill.YandereLaugth2 = Sound("Laugh2");
        kill.YandereLaugth3 = Sound("Laugh3");
        kill.Full = full;
        kill.Insane = insane;
        // The ragdoll is a child of the female student, one unit up. Its colliders start disabled,
        // so the engine leaves them out of overlap checks, and its rigidbody starts kinematic.
        GameObject ragdoll = Make("Ragdoll", 10, 1, 0, female.transform);
        kill.RagdollCollision = new Collider[] { Sphere(ragdoll, 0.3f, false), Sphere(ragdoll, 0.2f, false) };
        kill.RagdollRigidbody = new[] { ragdoll.AddComponent<Rigidbody>() };
        foreach (Collider bone in kill.RagdollCollision)
        {
            bone.enabled = false;
        }
        kill.RagdollRigidbody[0].isKinematic = true;

        StudentScript male = Student("MaleStudent", 12, 5);
        male.MaleStudent = true;
        male.ScaredOfMurder = true;
        male.HomeSpot = Make("HomeSpot", 30, 0, 5).transform;
        male.FOVZone = Sphere(male.gameObject, 3, true);

        GameObject crush = Make("Crush", -10, 0, 0);
        SenpaiScript senpai = crush.AddComponent<SenpaiScript>();
        senpai.SenpaiAnim = crush.AddComponent<Animation>();
        senpai.Trigger = crush;
        Sphere(crush, 1.5f, true);
        senpai.YandereAnim = yandereAnim;
        senpai.Yandere = yandereBody;
        senpai.YandereSpine = spine;
        senpai.HeartYandere = Sound("Heartbeat");
        senpai.NoticedSound = Sound("NoticedSound");
        senpai.Full = full;
        senpai.Insane = insane;
        senpai.LowerGUI = lowerGUI;
        senpai.PinkGUI = pinkGUI;
        senpai.MainCamera = camera.AddComponent<Camera>();
        senpai.SenpaiNoticedCamPos = Make("SenpaiNoticedCamPos", -10, 1.5f, 2).transform;
        senpai.SenpaiNoticedCamPos.rotation = Quaternion.Euler(0, 180, 0);
        senpai.YandereNoticedCamPos = Make("YandereNoticedCamPos", -10, 1.5f, -2).transform;

        StudentScript council = Student("CouncilStudent", 0, -10);
        Sphere(council.gameObject, 1, true);
        PushOnContact push = council.gameObject.AddComponent<PushOnContact>();
        push.NPC = council.gameObject;
        push.Player = yandere;

        // The pathfinder starts 6 units from its destination, straight along z.
        GameObject walker = Make("Pathfinder", 20, 0, -10);
        StudentPathfinding path = walker.AddComponent<StudentPathfinding>();
        path.NpcAgent = walker.AddComponent<NavMeshAgent>();
        path.NpcAnimation = walker.AddComponent<Animation>();
        path.Destination = Make("Destination", 20, 0, -4).transform;
        path.NpcWalkAnim = "walk_00";
        path.NpcRunAnim = "run_00";
        path.InDestinationAnim = "idle_00";
        path.Walk = true;

        GameObject wanderer = Make("Wanderer", -20, 0, -10);
        wanderer.AddComponent<NavMeshAgent>();
        wanderer.AddComponent<Animation>();
        WanderScript wander = wanderer.AddComponent<WanderScript>();
        // The first wander spot is the wanderer's own start, and the next two are 6 units apart in
        // turn.
        wander.wanderSpots = new[] { Make("WanderSpot0", -20, 0, -10).transform, Make("WanderSpot1", -20, 0, -4).transform, Make("WanderSpot2", -26, 0, -4).transform };
        wander.idleTimer = 2;
        wander.wanderIdle = "idle_00";
        wander.wanderWalk = "walk_00";
    }
}
