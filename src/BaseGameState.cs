using UnityEngine;

/// <summary>
/// 游戏状态节点基类；
/// 1.声明状态枚举GameStateEnum的实例；
/// 2.定义游戏状态的各种方法：进入、退出、更新三种方法，还有改变状态的方法；
/// </summary>
public class BaseGameState
{
    // 状态枚举实例
    public GameStateEnum state;

    // 进入
    public virtual void EnterState() { }

    // 更新
    public virtual void UpdateState() { }

    // 退出
    public virtual void ExitState() { }

    // 进入下一个状态
    public void EnterNextState(GameStateEnum _nextState)
    {

    }

    // 当从后台切入前台时调用
    public virtual void OnApplicationPause(bool pauseStatus) { }

}
