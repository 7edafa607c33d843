namespace Garmelia.Robot.ActionScript
{
    /// <summary>
    /// 每个脚本是一个对象，一个方法一个完整的动作
    /// </summary>
    public class Script
    {
        public object Run(string name, params object[] param)
        {
            //拿到参数类型
            var argumentTypes = param.Select(x => x.GetType()).ToArray();
            var script = GetType().GetMethod(name, argumentTypes);
            if (script == null)
            {
                // Returns null when no public instance method matches the name and exact argument
                // types.
                return null;
            }
            return script.Invoke(this, param);
        }
    }

}
