using System;
using System.ComponentModel.DataAnnotations;
using Galvolix.CommonUtilities.IO.Persistence.DataAttribute;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    /// <summary>
    /// プロジェクト設定データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3JobInfo"/>を表す要素
    /// </summary>
    /// <seealso cref="ORiN3ObjectsDataV2.ORiN3JobInfo"/>
    public enum ORiN3JobElem
    {
        /// <summary>
        /// ユニークなIDを表す要素
        /// </summary>
        /// <remarks>文字列。ユニークなID</remarks>
        [GuidValue]
        Id,

        /// <summary>
        /// 名前を表す要素
        /// </summary>
        /// <remarks>文字列。最大の文字列長は128</remarks>
        [StringValue(SizeLimit.NameSize), Required]
        Name,

        /// <summary>
        /// オブジェクトを使用するかどうかを表す要素
        /// </summary>
        /// <remarks>ブール値</remarks>
        [BoolValue]
        IsEnabled,

        /// <summary>
        /// 備考を表す要素
        /// </summary>
        /// <remarks>文字列。最大の文字列長は300</remarks>
        [StringValue(SizeLimit.CommentSize)]
        Comment,

        /// <summary>
        /// ORiN上のオブジェクト名を表す要素
        /// </summary>
        /// <remarks>文字列。</remarks>
        [StringValue(maxLength: Int32.MaxValue)]
        ORiN3ObjectName,

        /// <summary>
        /// インスタンス化するクラスのタイプを表す要素
        /// </summary>
        /// <remarks>文字列。最大の文字列長は1,000</remarks>
        [StringValue(SizeLimit.TypeNameSize)]
        Type,

        /// <summary>
        /// 初期化オプションを表す要素
        /// </summary>
        /// <remarks>文字列。最大の文字列長は2,000,000</remarks>
        [StringValue(SizeLimit.JsonSize)]
        Option,

        /// <summary>
        /// 属性を表す要素
        /// </summary>
        /// <remarks>文字列。最大の文字列長は2,000,000</remarks>
        [StringValue(SizeLimit.JsonSize)]
        Tag
    }
}
