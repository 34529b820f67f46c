namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.Attributes
{
    /// <summary>
    /// byte[]型ではなくArray型を明示する
    /// </summary>
    public class ArrayAttribute : Attribute
    {
        /// <summary>
        /// 新規インスタンスを生成する
        /// </summary>
        public ArrayAttribute() { }
    }
}
