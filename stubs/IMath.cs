// 替身（stand-in）：Zenrolor 宿主的函数接口 Zenrolor.Maths.IMath。宿主不在本仓库，这里只有各函数实现的成员。
namespace Zenrolor.Maths
{
    /// <summary>
    /// 宿主按 Name 查找函数，显示 Caption 作为帮助，并调用 Execute
    /// </summary>
    public interface IMath
    {
        string Name { get; }

        string Caption { get; }

        object Execute(string[] parameters, object[] buff, string equipBrand);
    }
}
