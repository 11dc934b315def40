/*
 * Schedules callbacks as Timer objects in a list, each advanced by Time.deltaTime in Update.
 * setTimeout, setInterval and enterFrame build their timers in getTimerByType and return the timer
 * ids. The clear methods remove one timer by id, and removeAll and dispose drop them all.
 */
using System;
using System.Collections.Generic;
using com.landaLia;
using UnityEngine;

class TimerManger : Singleton<TimerManger>
{

    /// <summary>
    /// The next id to hand out starts at 0 and only increases, so ids are not reused within an
    /// instance.
    /// </summary>
    private int _timerId;
    private float lastTime;
	private List<Timer> _map = new List<Timer>();

	public TimerManger()
	{

	}

    void Start()
    {
        localName = "TimerManger";
    }

	public new void dispose()
	{
		base.dispose();
		removeAll();
		// After dispose _map is null, so a later schedule, clear or Update call throws.
		_map = null;
	}
	
	public int setInterval(CallFun backFun, float delay,params object[] parenemts)
	{
		return getTimerByType(backFun,delay,true,parenemts).timerId;
	}
	
	public int setTimeout(CallFun backFun, float delay,params object[] parenemts)
	{
		return getTimerByType(backFun,delay,false,parenemts).timerId;
	}

	private Timer getTimerByType(CallFun backFun, float delay, bool isRepeat, params object[] parenemts)
	{
		Timer timer = new Timer();
		timer.tickEvent = backFun;
		timer.timerId = _timerId;
		timer.isRepeat = isRepeat;
		timer.arguments = parenemts;
		timer.ResetTriggerTime = delay;
		_map.Add(timer);

		this._timerId ++;
		
		return timer;
	}
	
	/// <summary>
	/// clearTimeout and clearEnterFrame also end here. An unknown id is ignored, and an exception
	/// is logged rather than rethrown.
	/// </summary>
	public void clearInterval(int timerId)
	{
        try
        {
            Remove(timerId);
        }
        catch (Exception ex)
        {
            print("定时器出现异常！");
        }
	}

	public void removeAll()
	{
		for(int i=0;i<_map.Count;i++)
		{
			_map[i].Dispose();
			_map[i] = null;
		}
		_map.Clear();
	}
    /// <summary>
    /// 通过timerId获得对应时间对象
    /// </summary>
    /// <param name="timerId"></param>
    /// <returns></returns>
    public Timer getTimer(int timerId)
    {
        foreach (Timer item in _map)
        {
            if (item.timerId == timerId)
            {
                return item;
            }
        }
        return null;
    }
	
	public void clearTimeout(int timerId)
	{
		clearInterval(timerId);
	}
	
	public int enterFrame(CallFun backFun, params object[] parenemts)
	{
		// A delay of -1 and isEnterFrame mark enterFrame timers, and isEnterFrame is set after the
		// timer is already in the list.
		Timer timer = getTimerByType(backFun, -1, false, parenemts);
		timer.isEnterFrame = true;
		return timer.timerId;
	}
	
	public void clearEnterFrame(int timerId)
	{
		clearInterval(timerId);
	}
	
	private void Remove(int timerId)
	{
		for(int i=0;i<_map.Count;i++)
		{
			if(_map[i].timerId == timerId)
			{
				_map[i].Dispose();
				_map[i] = null;
				_map.RemoveAt(i);
				break;
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		for(int i=0;i<_map.Count;i++)
		{
			_map[i].Update(Time.deltaTime);
		}
	}
}
