// A stand-in for the game's Unity scenes and prefabs, engine assets that are not rebuilt, with
// blank art: each is built in code with the components and inspector fields that its scripts
// read. Values are the scripts' own defaults, but where a default would keep a job from ever
// happening, and the real asset must have set it; those say why.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Marks an object whose art is a blank placeholder.
/// </summary>
public class BlankArt : MonoBehaviour
{
}

/// <summary>
/// Builds every scene and prefab in code; Program.Launch calls Register before it loads the first
/// scene.
/// </summary>
public static class Assets
{
    /// <summary>
    /// Each path is tied to a builder: the scenes to the methods below, the prefabs to lambdas.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Scenes/Start", BuildStart);
        Engine.RegisterScene("Scenes/Game_2", BuildGame);
        Prefab(ResCfg.RES_MAIN_ROLE, () => Knight<PlayerRoleCtrl>("MainRole"));
        // The AI knight is built like the player's, with AIRoleCtrl in place of PlayerRoleCtrl,
        // plus the AIKnightTree that drives it once a second.
        Prefab(ResCfg.RES_MAIN_AI, () =>
        {
            GameObject ai = Knight<AIRoleCtrl>("AIMain");
            ai.AddComponent<AIKnightTree>();
            return ai;
        });
        Prefab(ResCfg.RES_SOLDIER, () => Soldier<BaseSoldierCtrl>("Soldier"));
        Prefab(ResCfg.RES_ARCHER, () => Soldier<ArcherSoldierCtrl>("Archer"));
        Prefab(ResCfg.RES_BULLET_ARCHER, () =>
        {
            GameObject arrow = Art(new GameObject("Bullet_Archer"));
            // The default of 0.01 a second would take a minute to cross an archer's range.
            arrow.AddComponent<BaseBulletCtrl>().moveSpeed = 3;
            return arrow;
        });
        Prefab(ResCfg.RES_LOCK, () => Art(new GameObject("Lock")));
        Prefab(ResCfg.RES_Eff_HIT, () => Effect("Hit"));
        Prefab(ResCfg.RES_Eff_GET_SOLDIER, () => Effect("GetSoldier"));
        // Each foreach pass has its own hp, so each lambda below keeps the path it was registered
        // with.
        foreach (string hp in new[] { ResCfg.RES_UI_HP_P1, ResCfg.RES_UI_HP_P2, ResCfg.RES_UI_HP_A1, ResCfg.RES_UI_HP_A2 })
        {
            Prefab(hp, () =>
            {
                // Substring(3) drops the path's first three characters, so a path of the form
                // "UI/Name" gives a bar named "Name".
                GameObject bar = UI(hp.Substring(3), null);
                // The Image sits on the child Hp, not on the bar itself.
                UI("Hp", bar).AddComponent<Image>();
                return bar;
            });
        }
        Prefab(ResCfg.RES_UI_DAMAGE_TXT, () =>
        {
            GameObject txt = UI("DamageTxt", null);
            // The Text and its controller share one object, and the controller's damageTxt is
            // wired to that Text.
            txt.AddComponent<DamageTextCtrl>().damageTxt = txt.AddComponent<Text>();
            return txt;
        });
        Prefab(ResCfg.RES_UI_POWER_TXT, () =>
        {
            GameObject label = UI("PowerTxt", null);
            label.AddComponent<Image>();
            UI("Power", label).AddComponent<Text>();
            GameObject nick = UI("Nick", label);
            // Because UI parents with worldPositionStays false, this sets Nick 30 units above the
            // label's origin.
            nick.transform.localPosition = new Vector3(0, 30, 0);
            nick.AddComponent<Text>();
            return label;
        });
        // Marked as art so that Show lists it.
        Prefab("UI/iconTipsPrefab", () => Art(UI("iconTips", null)));
    }

    private static void Prefab(string path, System.Func<GameObject> build)
    {
        // The prefab's name is the path's last segment: "UI/iconTipsPrefab" gives
        // "iconTipsPrefab"; with no '/', LastIndexOf gives -1, so the whole path is used.
        Engine.RegisterAsset(path, Engine.Prefab(path.Substring(path.LastIndexOf('/') + 1), build));
    }

    /// <summary>
    /// Returns the same object so calls can be chained; Show lists each object that carries
    /// BlankArt.
    /// </summary>
    private static GameObject Art(GameObject go)
    {
        go.AddComponent<BlankArt>();
        return go;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // False keeps the child's local position, rotation and scale instead of its world values.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// A UI element; its position is its point on the screen.
    /// </summary>
    private static GameObject UI(string name, GameObject parent)
    {
        // Show tells UI elements from world objects by this RectTransform.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    /// <summary>
    /// The controller, team, health, power label, flashing, collider and agent sit on the root; the
    /// Animator and both renderers sit under the Model child.
    /// </summary>
    private static GameObject Knight<T>(string name) where T : BaseMainCharCtrl
    {
        GameObject go = Art(new GameObject(name));
        GameObject model = Child(go, "Model");
        model.AddComponent<Animator>();
        T knight = go.AddComponent<T>();
        go.AddComponent<TeamGroup>();
        go.AddComponent<SmoothHPController>();
        knight.powerTextCtrl = go.AddComponent<PowerTextCtrl>();
        Flashing(go);
        go.AddComponent<CharacterController>();
        knight.navAgent = go.AddComponent<NavMeshAgent>();
        // One unit a second, not the agent's 3.5 default.
        knight.navAgent.speed = 1;
        knight.skinRender = Child(model, "Knight").AddComponent<SkinnedMeshRenderer>();
        // Set through the property, so the renderer's first read of material gives it its own
        // copy.
        knight.skinRender.material = new Material("Knight");
        knight.horseRender = Child(model, "Horse").AddComponent<SkinnedMeshRenderer>();
        knight.horseRender.material = new Material("Horse");
        return go;
    }

    private static GameObject Soldier<T>(string name) where T : BaseSoldierCtrl
    {
        GameObject go = Art(new GameObject(name));
        GameObject model = Child(go, "Model");
        model.AddComponent<Animator>();
        T soldier = go.AddComponent<T>();
        // The default of 0.1 lies inside the offset from the target that FollowTarget keeps, so a
        // swordsman would never strike.
        soldier.attackRange = 0.5f;
        // Unlike a knight's, the soldier's renderer is on Model itself.
        soldier.smRender = model.AddComponent<SkinnedMeshRenderer>();
        Flashing(go);
        go.AddComponent<NavMeshAgent>().speed = 1;
        go.AddComponent<SmoothHPController>();
        // A plain, non-trigger collider.
        go.AddComponent<Collider>();
        return go;
    }

    private static void Flashing(GameObject go)
    {
        // With the default max of 0 the emission stays black, and a flash would show nothing.
        go.AddComponent<MaterialEmission>().max = 2;
    }

    private static GameObject Effect(string name)
    {
        GameObject go = Art(new GameObject(name));
        go.AddComponent<EffectCtrl>();
        return go;
    }

    /// <summary>
    /// StartBtn has no Button; Program's start command calls OnStartBtnClick directly.
    /// </summary>
    private static void BuildStart()
    {
        new GameObject("Main").AddComponent<Main>();
        GameObject canvas = Canvas("StartCanvas");
        canvas.AddComponent<StartViewCtrl>().nameInput = Art(UI("NameInput", canvas)).AddComponent<InputField>();
        Art(UI("StartBtn", canvas)).transform.localPosition = new Vector3(0, -200, 0);
    }

    private static GameObject Canvas(string name)
    {
        GameObject canvas = UI(name, null);
        // Centres the canvas: at 1080 by 1920 it sits at (540, 960).
        canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        return canvas;
    }

    private static void BuildGame()
    {
        GameObject canvas = Canvas("GameCanvas");
        canvas.AddComponent<PlayerInputCtrl>();
        GameViewCtrl view = canvas.AddComponent<GameViewCtrl>();
        UI("GamePanel", canvas);
        view.joystick = Art(UI("Joystick", canvas));
        view.guide = Art(UI("Guide", canvas));
        view.endPanel = UI("EndPanel", canvas);
        view.rankRoot = UI("RankRoot", view.endPanel).transform;
        // Hidden at first, so Program refuses restart and Show reports the end panel down until it
        // is shown.
        view.endPanel.SetActive(false);
        // The rank row prefab is held by the view alone and is not registered under a path.
        view.rankItem = Engine.Prefab("RankItem", () =>
        {
            GameObject go = UI("RankItem", null);
            RankItem item = go.AddComponent<RankItem>();
            item.rank1 = Art(UI("Medal1", go));
            item.rank2 = Art(UI("Medal2", go));
            item.rank3 = Art(UI("Medal3", go));
            item.rankOther = UI("Rank", go).AddComponent<Text>();
            item.nameText = UI("Name", go).AddComponent<Text>();
            return go;
        });

        // Each part gets a default material and ten colour variants.
        MaterialCtrl mats = new GameObject("MaterialCtrl").AddComponent<MaterialCtrl>();
        mats.bladeDefaultMat = new Material("Blade");
        mats.bowDefaultMat = new Material("Bow");
        mats.lanceDefaultMat = new Material("Lance");
        mats.bladeMats = Colours("Blade");
        mats.bowMats = Colours("Bow");
        mats.lanceMats = Colours("Lance");
        mats.horseMats = Colours("Horse");
        mats.knightMats = Colours("Knight");
        // Ten sprites, named PowerBg_0 to PowerBg_9.
        mats.powerBgSprites = Enumerable.Range(0, 10).Select(i => new Sprite { name = "PowerBg_" + i }).ToList();

        GameObject poison = new GameObject("PoisonArea");
        poison.transform.localScale = new Vector3(20, 1, 20);
        poison.AddComponent<PoisonAreaCtrl>();
        // A trigger collider, over an area 20 by 20 on the ground.
        poison.AddComponent<Collider>().isTrigger = true;
        // 56 degrees in place of the light's default of 30.
        new GameObject("PoisonLight").AddComponent<Light>().spotAngle = 56;

        GameObject cam = new GameObject("Main Camera");
        // With a screen 1920 high, WorldToScreenPoint gives 960 / 7, about 137 pixels a world
        // unit.
        cam.AddComponent<Camera>().orthographicSize = 7;
        CameraFollow follow = cam.AddComponent<CameraFollow>();
        // The camera takes CameraFollow's own offsets, from the origin.
        cam.transform.position = new Vector3(0, follow.distanceY, follow.distanceZ);
        // Looking along minus its position turns the camera toward the world origin.
        cam.transform.rotation = Quaternion.LookRotation(-cam.transform.position);
    }

    /// <summary>
    /// Ten colours, one for each knight's colorIndex.
    /// </summary>
    private static List<Material> Colours(string name)
    {
        // Names run from name_0 to name_9, for example Blade_0 to Blade_9.
        return Enumerable.Range(0, 10).Select(i => new Material(name + "_" + i)).ToList();
    }
}
