/*
 * An empty marker that neither extends GameMessage nor dispatches itself.
 */
using UnityEngine;

//技能打断－表示英雄发生了移动操作
public class SkillInterruptedMsg {
	public SkillInterruptedMsg ()
	{			
	}
}
