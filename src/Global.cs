/*
 * Plain data classes describing a character action. Action holds an action code taken from its
 * integer constants, grid and float target coordinates, a direction and an optional Eff. Eff
 * carries skill details: types, name, two parameters, a resource ID, turn direction, parameter and
 * owner IDs, and a local flag.
 */
using UnityEngine;
using System;
using AF;

public class Action
{
    public const   int noAction  =               0;
    public const   int walk   =			1;
    public const   int run     =		2;
    public const   int prepare  =       3;
    public const   int attack     =     4;    
    public const   int magic      =     5;  
    public const   int injury  	        = 6; 
    public const   int die        =       7; 
    public const   int mount_idle	=    8; 
    public const   int mount_run        = 9; 
    public const   int turn           =      10; 

    /// <summary>
    /// New actions start as noAction (0), with dir -1 and no effect attached.
    /// </summary>
    public int action = noAction;    
    public int nx = 0;
    public int ny = 0; 
    public float newx = 0f;
    public float newy = 0f; 
    public int dir = -1;
    public Eff	eff = null;
};


public class Eff
{
    public int skill_type;
    public string skill_name = string.Empty;
    public int skill_type2;
    public int paramX;
    public int paramY;
    public int resID;
    public int turnDir;
    public uint paramID;
    public uint ownerID;
    public bool local;
};
