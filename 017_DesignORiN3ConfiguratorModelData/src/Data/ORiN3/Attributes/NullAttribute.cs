namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.Attributes
{
    /// <summary>
    /// Null固定値
    /// </summary>
    public class NullAttribute : Attribute
    {
        /// <summary>
        /// 新規インスタンスを生成する
        /// </summary>
        public NullAttribute() { }
    }
}
