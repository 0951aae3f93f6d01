/*
 * Extends MsgMono with string constants only. They name message events for birth, kills, death,
 * rebirth, move targets, grass entry and exit, and visibility changes.
 */
using UnityEngine;

public class MobaMono : MsgMono
{
	public const string MSG_BORN = "onBorn";

	public const string MSG_KILL = "onKill";

	public const string MSG_DIE = "onDie";

	public const string MSG_REBORN = "onReborn";

	public const string MSG_UPDATE_MOVE_TARGET = "onUpdateMoveTarget";

	public const string MSG_ENTER_GRASS = "onEnterGrass";

	public const string MSG_LEAVE_GRASS = "onLeaveGrass";

	public const string MSG_BECOME_INVISIBLE = "onBecomeInvisible";

	public const string MSG_BECOME_VISIBLE = "onBecomeVisible";
}
