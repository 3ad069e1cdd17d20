// 替身（stand-in）：Zenrolor 宿主的设备注册表 Zenrolor.Equips。宿主不在本仓库，这里只有数据库函数用到的成员；
// 扮演宿主的一方（测试、示例）在 Factory.Instance.AllEquips 中登记设备及其连接。
using System.Collections.Generic;

namespace Zenrolor.Equips
{
    /// <summary>
    /// 设备工厂：按设备编码登记的全部设备
    /// </summary>
    public class Factory
    {
        public static readonly Factory Instance = new Factory();

        public Dictionary<string, BaseEquip> AllEquips { get; } = new Dictionary<string, BaseEquip>();
    }

    /// <summary>
    /// 设备
    /// </summary>
    public class BaseEquip
    {
        public EquipMain Main { get; } = new EquipMain();
    }

    /// <summary>
    /// 设备主信息
    /// </summary>
    public class EquipMain
    {
        public ConnType ConnType { get; } = new ConnType();
    }

    /// <summary>
    /// 设备连接方式
    /// </summary>
    public class ConnType
    {
        /// <summary>
        /// 连接对象，数据库设备为 DbConnection
        /// </summary>
        public object Connection { get; set; }
    }
}
