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
    /// terminal's unique id or by its name and password, or creates a new one there, in an
    /// organization of its region or in a new one; the organizations of a region are offered for a
    /// new terminal, and its cover is uploaded to the storage server (this stand-in).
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
            _server.Handlers[AssignTerminalTags.GetStorageURLRequest.Id] = GetStorageUrl;
            _server.Handlers[AssignTerminalTags.AddTerminalWithOrganizationIdRequest.Id] = AddTerminalWithOrganizationId;
            _server.Handlers[AssignTerminalTags.AddTerminalWithNewOrganizationRequest.Id] = AddTerminalWithNewOrganization;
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

        private Message GetStorageUrl(ServerConnection connection, Message message)
        {
            return new GetStorageURLResult($"127.0.0.1:{_server.Port}");
        }

        private Message AddTerminalWithOrganizationId(ServerConnection connection, Message message)
        {
            var request = AddTerminalWithOrganizationIdRequest.Convert(message);
            lock (_server.Seed)
            {
                var organization = _server.Seed.Community.Organizations.FirstOrDefault(o => o.Id == request.OrganizationId);
                if (organization == null)
                {
                    return new ErrorResult(CloudServer.ErrorCode, $"No organization {request.OrganizationId}");
                }
                return AddTerminal(connection, organization, request.TerminalName, request.TerminalModel, request.TerminalPassword,
                    request.Description, request.FileToken, request.IsLive, request.IsRecommendedPoster);
            }
        }

        /// <summary>
        /// An organization's name is taken once in a city.
        /// </summary>
        private Message AddTerminalWithNewOrganization(ServerConnection connection, Message message)
        {
            var request = AddTerminalWithNewOrganizationRequest.Convert(message);
            lock (_server.Seed)
            {
                var organizations = _server.Seed.Community.Organizations;
                if (organizations.Any(o => o.Name == request.OrganizationName && o.Country == request.CountryName && o.City == request.CityName
                    && (string.IsNullOrEmpty(o.Province) || o.Province == request.ProvinceName)))
                {
                    return new DuplicatedOrganizationNameResult();
                }
                var organization = new SeedOrganization
                {
                    Id = Guid.NewGuid().ToString("N"),
                    Name = request.OrganizationName,
                    Description = request.OrganizationDescription,
                    Country = request.CountryName,
                    Province = request.ProvinceName,
                    City = request.CityName
                };
                var result = AddTerminal(connection, organization, request.TerminalName, request.TerminalModel, request.TerminalPassword,
                    request.Description, request.FileToken, request.IsLive, request.IsRecommendedPoster);
                if (AddTerminalResult.Convert(result) != null)
                {
                    organizations.Add(organization);
                }
                return result;
            }
        }

        /// <summary>
        /// A terminal's name is taken once; the new terminal is the account's, created by it.
        /// </summary>
        private Message AddTerminal(ServerConnection connection, SeedOrganization organization, string name, string model, string password,
            string description, string fileToken, bool supportLive, bool isRecommendedPoster)
        {
            if (connection.AccountId == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, "Not logged in");
            }
            if (_server.Seed.Community.LiveTerminals.Any(t => t.Name == name))
            {
                return CCR.TerminalExist;
            }
            var terminal = new SeedLiveTerminal
            {
                Id = Guid.NewGuid().ToString("N"),
                Name = name,
                Model = model,
                Password = password,
                Description = description,
                OrganizationId = organization.Id,
                OrganizationDescription = organization.Description,
                FileToken = fileToken,
                IsRecommendedPoster = isRecommendedPoster,
                SupportLive = supportLive,
                CreatorId = connection.AccountId,
                AccountIds = { connection.AccountId }
            };
            _server.Seed.Community.LiveTerminals.Add(terminal);
            return new AddTerminalResult(terminal.Id, organization.Id);
        }

        private TerminalMessage TerminalMessageOf(SeedLiveTerminal terminal)
        {
            var organization = _server.Seed.Community.Organizations.FirstOrDefault(o => o.Id == terminal.OrganizationId);
            return new TerminalMessage(terminal.Id, terminal.Description, DateTime.UtcNow, terminal.Name, string.Empty, terminal.Model,
                terminal.OrganizationId, organization?.Name, terminal.OrganizationDescription, terminal.SupportLive, terminal.FileToken ?? string.Empty,
                terminal.CreatorId, terminal.IsRecommendedPoster);
        }
    }
}
