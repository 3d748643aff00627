/*
 * Holds the per-plane stats and per-level star thresholds as serializable data, and runs the
 * player's life cycle each frame. Update moves birth to fly with full health. When health drops to
 * zero or below, it spends a life: the player respawns, or on the last life the state becomes dead
 * and GameFail opens. The bomb and bullet clearing hand active pooled objects back to ObjectBuffer
 * by scanning its containers for a matching tag, which works because ObjectBuffer tags each
 * container after its prefab. The shield methods keep at most one shield copy under ShieldPoint.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 一架飞机的属性
/// </summary>
[System.Serializable]
public class PCAttribute
{
    public int fireLevel;
    public int fireAtt;
    public int fireAttFull;
    public int dodgeAtt;
    public int dodgeAttFull;
    public int armorAtt;
    public int armorAttFull;
    //升级价格, 下标 = 满级 - 当前等级 - 1
    public int[] attUpCoins;
}

/// <summary>
/// 一关的星级分数
/// </summary>
[System.Serializable]
public class LevelStar
{
    public int TwoStar;
    public int ThreeStar;
}

/// <summary>
/// The player's planes: plane data, lives and health, the bomb and the shield.
/// </summary>
public class PCManager : MonoBehaviour
{
    public enum PCSTATE
    {
        birth,
        fly,
        dead
    }

    public static PCManager PCManagerScript;
    /// <summary>
    /// UIManager.LoadData overwrites this default with the saved value.
    /// </summary>
    public static ObscuredInt life = 2;
    //满血 30
    public static ObscuredInt blood = 30;
    public static Transform shieldTrans;

    public int currentPC;
    public PCAttribute[] pc;
    public LevelStar[] star;
    public PCSTATE pcState;
    public GameObject shieldObj;

    private GameObject curShield;

    void Awake()
    {
        PCManagerScript = this;
        DontDestroyOnLoad(gameObject);
        shieldTrans = transform.FindChild("ShieldPoint");
    }

    void Update()
    {
        switch (pcState)
        {
            case PCSTATE.birth:
                // Each respawn refills health to the full 30 and then switches to fly on the same
                // frame.
                blood = 30;
                pcState = PCSTATE.fly;
                break;
            case PCSTATE.fly:
                if (blood <= 0)
                {
                    // With life 2, the first death leaves 1 and respawns; the second leaves 0 and
                    // goes to dead.
                    life--;
                    if (life > 0)
                    {
                        pcState = PCSTATE.birth;
                    }
                    else
                    {
                        // Leaving fly means this branch cannot run again, so GameFail is opened
                        // once; dead has no case and stays put.
                        pcState = PCSTATE.dead;
                        UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.GameFail);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Full-screen bomb: enemies and their bullets go back to the pool.
    /// </summary>
    public void Skill()
    {
        ClearBuffer("NPC");
        ClearBuffer("NPC_Bullet");
    }

    public void DestroyBullet()
    {
        ClearBuffer("NPC_Bullet");
    }

    private void ClearBuffer(string tag)
    {
        // The pool root is found by the name ObjectBuffer, so that node must exist under that
        // name.
        Transform buffer = GameObject.Find("ObjectBuffer").transform;
        for (int i = 0; i < buffer.childCount; i++)
        {
            Transform container = buffer.GetChild(i);
            if (container.CompareTag(tag))
            {
                for (int j = 0; j < container.childCount; j++)
                {
                    // Only active children are returned; inactive ones are already free in the
                    // pool.
                    if (container.GetChild(j).gameObject.activeSelf)
                    {
                        ObjectBuffer.DestroyBufferObject(container.GetChild(j).gameObject);
                    }
                }
            }
        }
    }

    public void InsShield()
    {
        // Removing the previous shield first keeps one shield at a time.
        DestroyShield();
        curShield = (GameObject)Instantiate(shieldObj, shieldTrans.position, Quaternion.identity);
        curShield.transform.parent = shieldTrans;
    }

    public void DestroyShield()
    {
        Destroy(curShield);
    }

    /// <summary>
    /// Initial fire level: one level per fire upgrade.
    /// </summary>
    public int GetInitialFire()
    {
        // Reads the current plane's fireAtt, which LoadData fills from the save.
        return pc[currentPC].fireAtt;
    }
}
