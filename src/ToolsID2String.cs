/*
 * Formats an integer ID as a decimal string left-padded with zeros to five digits, so 41 becomes
 * "00041", while 10000 and larger stay unpadded.
 */
using UnityEngine;

/**
 * 转换ID为对应格式字符串 例如:41 转换为 00041
 */

public class ToolsID2String {

    public static string tran(int ID) {
        if (ID > 9) {
            if (ID > 99) {
                if (ID > 999) {
                    if (ID > 9999) {
                        return string.Empty + ID;
                    } else {
                        return "0" + ID;
                    }
                } else {
                    return "00" + ID;
                }
            } else {
                return "000" + ID;
            }
        } else {
            return "0000" + ID;
        }
    }
}
