using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every colored list is indexed by a character's colorIndex. Index 0 is the player's, and the
/// lists need at least 10 entries.
/// </summary>
public class MaterialCtrl : MonoBehaviour
{
    /// <summary>
    /// 剑的默认材质
    /// </summary>
    public Material bladeDefaultMat;
    /// <summary>
    /// 弓的默认材质
    /// </summary>
    public Material bowDefaultMat;
    /// <summary>
    /// 矛的默认材质
    /// </summary>
    public Material lanceDefaultMat;

    /// <summary>
    /// 剑的颜色材质
    /// </summary>
    public List<Material> bladeMats;
    /// <summary>
    /// 弓的颜色材质
    /// </summary>
    public List<Material> bowMats;
    /// <summary>
    /// 矛的颜色材质
    /// </summary>
    public List<Material> lanceMats;
    /// <summary>
    /// 马的颜色材质
    /// </summary>
    public List<Material> horseMats;
    /// <summary>
    /// 角色颜色材质
    /// </summary>
    public List<Material> knightMats;
    /// <summary>
    /// 战力底背景
    /// </summary>
    public List<Sprite> powerBgSprites;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
