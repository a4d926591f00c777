// Namespaces that the game's files import but use nothing from: each is declared here, empty.

namespace ARC.DTOs.Leaderboard
{
}

namespace Assets.Game.Packages.PanUserSystem.Scripts.Services
{
}

namespace CalreTroPackages.RocketUtils.Runtime
{
}

namespace Dranolio.Plugins.AssetManagement
{
}

namespace Dranolio.Plugins.EventDispatcher
{
}

namespace Dranolio.Plugins.PanLeaderboard.Data
{
}

namespace Dranolio.Plugins.PanNavigation.Models.NotificationParams
{
}

namespace Dranolio.Plugins.PanNotifier.Models
{
}

namespace Dranolio.Plugins.PanRemoteConfig
{
}

namespace DranolioPlugins.Scripts.PanTabControl
{
}

namespace Game.Packages.PanTypeManager.Scripts
{
}

namespace Game.Scripts.Core.Events
{
}

namespace Game.Scripts.Core.Tween
{
}

namespace Game.Scripts.Models.TweenParams
{
}

namespace Game.Scripts.Services
{
}

namespace Game.Scripts.UI.Abstract
{
}

namespace LeaderboardSystem.Funny.Controllers
{
}

namespace LeaderboardSystem.Games.BlockBlast.Controllers
{
}

namespace LeaderboardSystem.Games.BlockBlast.Models
{
}

namespace LeaderboardSystem.Models.Request.Responses
{
}

namespace LeaderboardSystem.UI
{
}

namespace LeaderboardSystem.Variations.HR.Components
{
}

namespace RalriNex.Packages.CoroutineController
{
}

namespace RalriNex.Packages.PanExtension.UnityUiExtension
{
}

namespace RalriNex.Packages.PanLogManager
{
}

namespace RocketUtils.Extensions
{
}

namespace RocketUtils.Runtime
{
}
