/*
 * Keeps the list of live entity controllers and drives them. GameLogic's Unity callbacks forward
 * Update, FixedUpdate and LateUpdate here, and these tick every registered entity unless
 * GameManager is paused. Each Create method takes a GameObject from GamePoolManager, sets its
 * scale and placement, wraps it in a controller and registers it. Each Recovery method funnels
 * into RecoveryEntity, which unregisters and destroys the controller. ClearEntity, AllPause and
 * AllContinue broadcast to every entity in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameEntityManager : Singletion<GameEntityManager>
{
    /// <summary>
    /// List order is tick order. The loops re-read Count on each pass, so a controller added during
    /// a tick is also ticked in that same pass.
    /// </summary>
    private List<BaseCtrl> entitys = new List<BaseCtrl>();

    public void InitScene()
    {

    }

    public void Update()
    {
        // While isPause is set nothing is ticked, but entities stay registered; AllPause and
        // AllContinue are separate notifications that ignore this flag.
        if (Singletion<GameManager>.Instance.isPause)
            return;
        for (int i = 0; i < entitys.Count; i++)
        {
            entitys[i].Update();
        }
    }

    public void FixedUpdate()
    {
        if (Singletion<GameManager>.Instance.isPause)
            return;
        for (int i = 0; i < entitys.Count; i++)
        {
            entitys[i].FixedUpdate();
        }
    }


    public void LateUpdate()
    {
        if (Singletion<GameManager>.Instance.isPause)
            return;
        for (int i = 0; i < entitys.Count; i++)
        {
            entitys[i].LateUpdate();
        }
    }

    public void ClearEntity()
    {
        for (int i = 0; i < entitys.Count; i++)
        {
            entitys[i].Destroy();
        }
        // The list is emptied only after every controller's Destroy has run, so none is left
        // registered after being destroyed.
        entitys.Clear();
    }

    public void AllPause()
    {
        for (int i = 0; i < entitys.Count; i++)
        {
            entitys[i].OnPause();
        }
    }

    public void AllContinue()
    {
        for (int i = 0; i < entitys.Count; i++)
        {
            entitys[i].OnContinue();
        }
    }

    public void RecoveryEntity(BaseCtrl _ctrl)
    {
        // Destroy runs whether or not the controller was still in the list, so a controller that
        // was never registered is still torn down.
        if (entitys.Contains(_ctrl))
        {
            entitys.Remove(_ctrl);
        }
        _ctrl.Destroy();
    }

    /// <summary>
    /// 创建多合一对象
    /// </summary>
    public MergeItemCtrl CreateMergeItem(Transform _parent, int _num, Transform _effParent)
    {
        // localScale of one keeps the item at the parent's own scale after it is placed under
        // _parent.
        GameObject item = GamePoolManager.CreateMergeItem(_parent);
        item.transform.localScale = Vector3.one;
        MergeItemCtrl ctrl = new MergeItemCtrl(item, _num, _effParent);
        entitys.Add(ctrl);
        return ctrl;
    }

    public void RecoveryMergeItem(MergeItemCtrl _ctrl)
    {
        RecoveryEntity(_ctrl);
    }

    /// <summary>
    /// 创建数值卡片
    /// </summary>
    public CardCtrl CreateCard(Transform _parent,int _num)
    {
        GameObject item = GamePoolManager.CreateCard(_parent);
        item.transform.localScale = Vector3.one;
        // SetAsFirstSibling moves the card to the front of its siblings; in a UI hierarchy earlier
        // siblings draw behind later ones.
        item.transform.SetAsFirstSibling();
        CardCtrl ctrl = new CardCtrl(item, _num);
        entitys.Add(ctrl);
        return ctrl;
    }

    public void RecoveryCard(CardCtrl _ctrl)
    {
        RecoveryEntity(_ctrl);
    }

    /// <summary>
    /// 创建合成得分
    /// </summary>
    public MergeScoreCtrl CreateScore(Transform _parent, int _num, Vector3 _pos)
    {
        GameObject item = GamePoolManager.CreateScore(_parent);
        item.transform.localScale = Vector3.one;
        item.transform.position = _pos;
        MergeScoreCtrl ctrl = new MergeScoreCtrl(item, _num);
        entitys.Add(ctrl);
        return ctrl;
    }

    public void RecoveryScore(MergeScoreCtrl _ctrl)
    {
        RecoveryEntity(_ctrl);
    }

    /// <summary>
    /// 创建合成特效
    /// </summary>
    public MergeEffectCtrl CreateMergeEffect(Transform _parent, int _num, Vector3 _pos)
    {
        GameObject item = GamePoolManager.CreateMergeEffect(_parent);
        item.transform.localScale = Vector3.one;
        item.transform.position = _pos;
        MergeEffectCtrl ctrl = new MergeEffectCtrl(item, _num);
        entitys.Add(ctrl);
        return ctrl;
    }

    public void RecoveryMergeEffect(MergeEffectCtrl _ctrl)
    {
        RecoveryEntity(_ctrl);
    }

    /// <summary>
    /// 创建合成星星
    /// </summary>
    public MergeStarCtrl CreateMergeStar(Transform _parent, Vector3 _pos, Transform _effParent)
    {
        GameObject item = GamePoolManager.CreateMergeStar(_parent);
        item.transform.localScale = Vector3.one;
        // Stars use localPosition, so _pos is relative to _parent. Score, merge effect, diamond
        // and eliminate creation instead set a world position.
        item.transform.localPosition = _pos;
        MergeStarCtrl ctrl = new MergeStarCtrl(item, _effParent);
        entitys.Add(ctrl);
        return ctrl;
    }

    public void RecoveryMergeStar(MergeStarCtrl _ctrl)
    {
        RecoveryEntity(_ctrl);
    }

    #region Diamond
    /// <summary>
    /// 创建移动钻石
    /// </summary>
    public DiamondCtrl CreateDiamond(Transform _parent, Vector3 _pos)
    {
        GameObject item = GamePoolManager.CreateDiamond(_parent);
        item.transform.localScale = Vector3.one;
        item.transform.position = _pos;
        DiamondCtrl ctrl = new DiamondCtrl(item);
        entitys.Add(ctrl);
        return ctrl;
    }

    public void RecoveryDiamond(DiamondCtrl _ctrl)
    {
        RecoveryEntity(_ctrl);
    }
    #endregion

    #region Eliminate
    /// <summary>
    /// 创建消除特效
    /// </summary>
    public EliminateEffectCtrl CreateEliminate(Transform _parent, Vector3 _pos)
    {
        GameObject item = GamePoolManager.CreateEliminate(_parent);
        item.transform.localScale = Vector3.one;
        item.transform.position = _pos;
        EliminateEffectCtrl ctrl = new EliminateEffectCtrl(item);
        // Once registered, the effect's own timer later passes it to RecoveryEliminate, which
        // unregisters and destroys it.
        entitys.Add(ctrl);
        return ctrl;
    }

    public void RecoveryEliminate(EliminateEffectCtrl _ctrl)
    {
        RecoveryEntity(_ctrl);
    }
    #endregion

}
