/// <summary>
/// 数据代理接口
/// </summary>
public interface IProxy
{
    object Data { get; set; }

    void OnRegister();

    void OnRemove();
}
