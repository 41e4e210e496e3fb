// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTerminal;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace miviVel.Server
{
    /// <summary>
    /// An account takes a terminal of the seed (Community.LiveTerminals) for its own, by the
    /// terminal's unique id or by its name and password; the organizations of a region are
    /// offered for a new terminal.
    /// </summary>
    public class AssignTerminalHandlers
    {
        private readonly CloudServer _server;

        public AssignTerminalHandlers(CloudServer server)
        {
            _server = server;
        }

        public void Register()
        {
            _server.Handlers[AssignTerminalTags.FindTerminalByNameRequest.Id] = FindTerminalByName;
            _server.Handlers[AssignTerminalTags.AssignUserTerminalByNameRequest.Id] = AssignByName;
            _server.Handlers[AssignTerminalTags.AssignUserTerminalByUniqueIdRequest2.Id] = AssignByUniqueId;
            _server.Handlers[AssignTerminalTags.FindOrganizationInfosRequest.Id] = FindOrganizationInfos;
        }

        private Message FindTerminalByName(ServerConnection connection, Message message)
        {
            var name = FindTerminalByNameRequest.Convert(message).TerminalName;
            lock (_server.Seed)
            {
                var terminal = _server.Seed.Community.LiveTerminals.FirstOrDefault(t => t.Name == name);
                if (terminal == null)
                {
                    return new ErrorResult(CloudServer.ErrorCode, $"No terminal {name}");
                }
                return new FindTerminalByNameResult(TerminalMessageOf(terminal));
            }
        }

        /// <summary>
        /// A terminal the account has already is not assigned again.
        /// </summary>
        private Message AssignByName(ServerConnection connection, Message message)
        {
            var request = AssignUserTerminalByNameRequest.Convert(message);
            lock (_server.Seed)
            {
                var terminal = _server.Seed.Community.LiveTerminals.FirstOrDefault(t => t.Name == request.TerminalName);
                if (terminal == null || connection.AccountId == null)
                {
                    return new ErrorResult(CloudServer.ErrorCode, $"No terminal {request.TerminalName}");
                }
                if (terminal.Password != request.TerminalPassword)
                {
                    return CCR.TerminalPassordWrong;
                }
                if (terminal.AccountIds.Contains(connection.AccountId))
                {
                    return CCR.TerminalExist;
                }
                terminal.AccountIds.Add(connection.AccountId);
                return CCR.OK;
            }
        }

        /// <summary>
        /// The account may then change the terminal's info when it registered the terminal.
        /// </summary>
        private Message AssignByUniqueId(ServerConnection connection, Message message)
        {
            var uniqueId = AssignUserTerminalByUniqueIdRequest2.Convert(message).TerminalUniqueId;
            lock (_server.Seed)
            {
                var terminal = _server.Seed.Community.LiveTerminals.FirstOrDefault(t => t.UniqueId == uniqueId);
                if (terminal == null || connection.AccountId == null)
                {
                    return new AssignUserTerminalByUniqueIdResult2(AssignResult.TerminalNotExist, null, false);
                }
                var canEditInfo = terminal.CreatorId == connection.AccountId;
                if (terminal.AccountIds.Contains(connection.AccountId))
                {
                    return new AssignUserTerminalByUniqueIdResult2(AssignResult.TerminalExist, TerminalMessageOf(terminal), canEditInfo);
                }
                terminal.AccountIds.Add(connection.AccountId);
                return new AssignUserTerminalByUniqueIdResult2(AssignResult.Success, TerminalMessageOf(terminal), canEditInfo);
            }
        }

        /// <summary>
        /// An organization outside China has no province: it is found by its country and city.
        /// </summary>
        private Message FindOrganizationInfos(ServerConnection connection, Message message)
        {
            var request = FindOrganizationInfosRequest.Convert(message);
            lock (_server.Seed)
            {
                return new FindOrganizationInfosResult(_server.Seed.Community.Organizations
                    .Where(o => o.Country == request.CountryName && o.City == request.CityName
                        && (string.IsNullOrEmpty(o.Province) || o.Province == request.ProvinceName))
                    .Select(o => new OrganBaseInfoMessage(o.Id, o.Name, o.Description)).ToList());
            }
        }

        private TerminalMessage TerminalMessageOf(SeedLiveTerminal terminal)
        {
            var organization = _server.Seed.Community.Organizations.FirstOrDefault(o => o.Id == terminal.OrganizationId);
            return new TerminalMessage(terminal.Id, terminal.Description, DateTime.UtcNow, terminal.Name, string.Empty, terminal.Model,
                terminal.OrganizationId, organization?.Name, terminal.OrganizationDescription, true, string.Empty, terminal.CreatorId, false);
        }
    }
}
