namespace AF
{
    /// <summary>地图对象（ghost）类型，即 DisplayPixesObject.mObjectType</summary>
    public enum ObjectType
    {
        GHOST_TYPE_PLAYER = 501,            // 其他玩家
        GHOST_TYPE_CALL_PLAYER = 510,       // 召唤的玩家分身
        GHOST_TYPE_STALL_PLAYER = 511,      // 摆摊的玩家
        GHOST_TYPE_HOUSE_PLAYER = 512,      // 家园中的玩家
        GHOST_TYPE_PRIVATE_PLAYER = 999,    // 主角
    }
}
