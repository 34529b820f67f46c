/*
 * Registers the attach services with dependency injection and returns the same collection so calls
 * can be chained.
 */
using Design.ORiN3.Configurator.ViewModel.Attach;
using Microsoft.Extensions.DependencyInjection;
using ORiN3.Configurator.ViewModel.Attach.ViewModels;

namespace ORiN3.Configurator.ViewModel.Attach;

/// <summary>
/// サービスコレクションの拡張メソッド
/// </summary>
public static class AttachDialogViewModelExtensions
{
    /// <summary>
    /// ビューモデルサービス登録
    /// </summary>
    /// <param name="services">サービスコレクション</param>
    /// <returns>サービスコレクション</returns>
    public static IServiceCollection AddAttachDialogViewModelServices
        (this IServiceCollection services)
    {
        // One AttachmentService is shared per container, while each resolution of
        // AttachDialogViewModel builds a new instance.
        return
            services
                .AddSingleton<IAttachmentService, AttachmentService>()
                .AddTransient<AttachDialogViewModel>();
    }
}
