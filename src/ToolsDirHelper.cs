/*
 * Provides eight-direction helpers for a grid whose y axis points down. They cover direction codes
 * numbered clockwise from up, the step offsets for each direction, turning a coordinate difference
 * into a direction, stepping one cell, and rotating a direction.
 */
using UnityEngine;

/**
 *  为方便开发，以替代Math库。(此工具以八方向为模式，自顶按顺时针编号！)
 */
public class ToolsDirHelper {

    public const   int DIR_UP         = 0;
    public const   int DIR_UP_RIGHT   = 1;
    public const   int DIR_RIGHT      = 2;
    public const   int DIR_DOWN_RIGHT = 3;
    public const   int DIR_DOWN       = 4;
    public const   int DIR_DOWN_LEFT  = 5;
    public const   int DIR_LEFT       = 6;
    public const   int DIR_UP_LEFT    = 7;
    public const   int DIR_NUMBER     = 8;
    /// <summary>
    /// Indexed by direction code. Up has a y step of -1, so y grows downward, and DIR_NAME gives
    /// the matching short label.
    /// </summary>
    public static  int[] DIR_WALK_X = { 0,  1,  1,  1,  0, -1, -1, -1 };
    public static  int[] DIR_WALK_Y = {-1, -1,  0,  1,  1,  1,  0, -1 };
    public static  string[] DIR_NAME = { "u", "ur", "r", "dr", "d", "dl", "l", "ul" };

	void Start () {}

    /** 由坐标位置差推断出方向 */
    public static int Diff2Dir(int diffx, int diffy) {

        /** 方向转换制式 该制式下返回度数在(0、360)区间 */
        float angle = Mathf.Atan2(diffy, diffx);
        // Converts radians to degrees and shifts negatives into [0, 360); with y downward, 90
        // degrees is down. Each direction owns a 45-degree sector: (1, 1) gives 45,
        // DIR_DOWN_RIGHT; (0, -3) gives -90, then 270, DIR_UP; (0, 0) gives 0, DIR_RIGHT.
        angle = angle * 180 / Mathf.PI;
        while (angle < 0) angle += 360;

        if (angle >= 337.5 || angle < 22.5) {
            return DIR_RIGHT;
        } else if (angle >= 22.5 && angle < 67.5) {
            return DIR_DOWN_RIGHT;    
        } else if (angle >= 67.5 && angle < 112.5) {
            return DIR_DOWN;
        } else if (angle >= 112.5 && angle < 157.5) {
            return DIR_DOWN_LEFT;
        } else if (angle >= 157.5 && angle < 202.5) {
            return DIR_LEFT;
        } else if (angle >= 202.5 && angle < 247.5) {
            return DIR_UP_LEFT;
        } else if (angle >= 247.5 && angle < 292.5) {
            return DIR_UP;
        } else if (angle >= 292.5 && angle < 337.5) {
            return DIR_UP_RIGHT;
        } else {
            if (diffy > 0) {
                if (diffx > 0) {
                    return DIR_DOWN_RIGHT;
                } else if (diffx < 0) {
                    return DIR_DOWN_LEFT;
                } else {
                    return DIR_DOWN;
                }
            } else if (diffy < 0) {
                if (diffx > 0) {
                    return DIR_UP_RIGHT;
                } else if (diffx < 0) {
                    return DIR_UP_LEFT;
                } else {
                    return DIR_UP;
                }
            } else {
                if (diffx > 0) {
                    return DIR_RIGHT;
                } else if (diffx < 0) {
                    return DIR_LEFT;
                } else {
                    return DIR_DOWN;
                }
            }            
        } 
    }

    /** 取下一坐标点 */
    public static int NextX(int x, int dir) {
        // A direction outside 0 to 7 leaves the coordinate unchanged, and NextY does the same for
        // y.
        if (dir >= 0 && dir < DIR_WALK_X.Length) {
            return x + DIR_WALK_X[dir];
        }
        return x;
    }

    /** 取下一坐标点 */
    public static int NextY(int y, int dir) {
        if (dir >= 0 && dir < DIR_WALK_Y.Length) {
            return y + DIR_WALK_Y[dir];
        }
        return y;
    }

    /** 下一方向 */
    public static int NextDir(int dir, int shift) {
        int[,] dirmap = {
            {4, 5, 6, 7, 0, 1, 2, 3, 4},
            {5, 6, 7, 0, 1, 2, 3, 4, 5},
            {6, 7, 0, 1, 2, 3, 4, 5, 6},
            {7, 0, 1, 2, 3, 4, 5, 6, 7},
            {0, 1, 2, 3, 4, 5, 6, 7, 0},
            {1, 2, 3, 4, 5, 6, 7, 0, 1},
            {2, 3, 4, 5, 6, 7, 0, 1, 2},
            {3, 4, 5, 6, 7, 0, 1, 2, 3}         
        };
        // Row dir, column k holds (dir + k + 4) mod 8, and dis = shift % 4 + 4 stays within 1 to 7
        // because C# keeps the dividend's sign. The result therefore turns dir by shift % 4 steps,
        // clockwise when shift is positive. For example, dir 2 with shift 1 gives dis 5 and
        // direction 3, and shift -1 gives 1. An invalid dir returns 0.
        if (dir >= 0 && dir <= 7) {
            //将参数调整为0、1、2、3。即不考虑8方向，而只是配置身法影响4方向
            int dis = (shift % 4) + 4;
            if (dis >= 0 && dis <= 8) {
                return dirmap[dir, dis];
            }
        }
        return 0;
    }
}
