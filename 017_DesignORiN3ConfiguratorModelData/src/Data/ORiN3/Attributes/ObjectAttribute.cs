namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.Attributes
{
    /// <summary>
    /// object型ではなくオブジェクトを明示する
    /// </summary>
    public class ObjectAttribute : Attribute
    {
        /// <summary>
        /// 新規インスタンスを生成する
        /// </summary>
        public ObjectAttribute() { }
    }
}
