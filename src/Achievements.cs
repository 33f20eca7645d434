/*
 * A static callback taking an int, null until some code assigns a handler.
 */
using System;

public static class Achievements
{
	public static Action<int> onCompleted;
}
