using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects
{
    /// <summary>
    /// ルートオブジェクトの「TelemetryEndpoints」の末端プロパティ値が更新された際のメッセージ
    /// </summary>
    /// <remarks>「TelemetryEndpoints」には型があり、その型のプロパティが更新された際、通知されないので、このメッセージを使用した通知を行う。
    /// ただし、「TelemetryEndpoints」インスタンスが差し替わった場合は通常の <see cref="RootObjectTelemetryEndpointsChangedMessage"/> で通知する。</remarks>
    /// <param name="Sender">送信者。<see cref="IORiN3RootObjectData"/> の実装クラスのインスタンスなど、通知する対象のインスタンスを指定する。</param>
    /// <param name="Id">IORiN3RootObjectDataのId</param>
    public record RootObjectTelemetryEndpointUpdatedMessage
    (
        object Sender,
        IId<IORiN3RootObjectData> Id
    );
}
