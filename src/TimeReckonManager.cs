/*
 * Keeps a registry of TimeReckon components, each placed on a new GameObject named "Timer For "
 * plus a name, so timers can be found, stopped or dropped later. The dictionary key is always that
 * full prefixed name. Creating by string reuses the name and stops any timer already under it.
 * Creating by target picks a free name by adding a counter. Lookup by base name adds the prefix
 * itself, while removal expects the full key.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeReckonManager : Singletion<TimeReckonManager>
{
    //----------------------------  funtion  ---------------------------------//
    #region funtion
    //创建一个计时器
    public TimeReckon CreateTimeReckon(string _reckonName,GameObject _target)
    {
        string name = "Timer For " + _reckonName;
        GameObject reckonObj = new GameObject(name);
        TimeReckon result =  reckonObj.AddComponent<TimeReckon>();
        result.target = _target;
        result.ReckonName = name;
        // An existing timer under the same key is stopped before the new one is registered.
        if (reckonDic.ContainsKey(name))
        {
            reckonDic[name].StopTimer();
        }
        reckonDic.Add(name, result);
        return result;
    }

    //创建一个计时器
    public TimeReckon CreateTimeReckon(Transform _target)
    {
        // Delegates to the GameObject overload, so the name comes from the target's name.
        return CreateTimeReckon(_target.gameObject);
    }

    //创建一个计时器
    public TimeReckon CreateTimeReckon(GameObject _target)
    {
        string name = "Timer For " + _target.name;
        int i = 0;

        // Tries "Timer For Enemy", then "Timer For Enemy0", "Timer For Enemy1" and so on until a
        // key is free.
        while (reckonDic.ContainsKey(name))
        {
            name = string.Format("Timer For {0}{1}", _target.name, i);
            i++;
        }

        GameObject reckonObj = new GameObject(name);
        TimeReckon result =  reckonObj.AddComponent<TimeReckon>();
        result.target = _target;
        result.ReckonName = name;
        reckonDic.Add(name, result);
        return result;
    }

    public TimeReckon GetTimeReckonBaseName(string _reckonName)
    {
        // The caller passes the name without the prefix, as given to CreateTimeReckon.
        string name = "Timer For " + _reckonName;
        if(!reckonDic.ContainsKey(name))
        {
            return null;
        }
        return reckonDic[name];
    }

    public void ClearTimeReckon()
    {
        // Stops each timer but leaves the dictionary entries in place.
        foreach(TimeReckon r in reckonDic.Values)
        {
            r.StopTimer();
        }
    }

    public void RemoveTimeReckon(string _name)
    {
        // Needs the full "Timer For ..." key, unlike GetTimeReckonBaseName.
        reckonDic.Remove(_name);
    }
    #endregion

    //----------------------------  parame  ---------------------------------//
    #region parame
    private Dictionary<string, TimeReckon> reckonDic = new Dictionary<string, TimeReckon>();
    #endregion
}
