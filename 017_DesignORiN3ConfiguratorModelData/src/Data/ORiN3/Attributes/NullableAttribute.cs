namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.Attributes
{
    /// <summary>
    /// Null以外の値可
    /// </summary>
    public class NullableAttribute : Attribute
    {
        /// <summary>
        /// 新規インスタンスを生成する
        /// </summary>
        public NullableAttribute() { }
    }
}
