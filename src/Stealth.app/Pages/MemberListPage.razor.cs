/*
 * Member list page restricted to the super and admin roles. When parameters are set it loads every
 * user's details, sorts them by nickname, removes role "super" and keeps the result as a list. The
 * heading shows that list's count. Until the data arrives a progress bar follows the heading.
 * After that a table gives one row per member, with a link to that member's account page and a
 * column showing whether the role is "admin".
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Net.Http.Json;
using System.Linq;
using System.Threading.Tasks;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Microsoft.JSInterop;
using Stealth.shared.Models;
using Stealth.app.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Stealth.app.Pages.Account;

namespace Stealth.app.Pages;

[Authorize(Roles = "super,admin")]
[Layout(typeof(Shared.MainLayout))]
[Route("/members")]

public class MemberListPage : ComponentBase
{
    [Inject] private NavigationManager NavManager { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    [Inject] private IJSRuntime? jsr { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private DataService _ds { get; set; }

	
    /// <summary>
    /// Neither vuserlogs nor lstUserDetails is loaded independently; lstUserDetails is derived from
    /// userdetails.
    /// </summary>
    private IEnumerable<VUserlogs>? vuserlogs { get; set; }
    private IEnumerable<Userdetails>? userdetails { get; set; }
    private List<Userdetails>? lstUserDetails { get; set; }

    protected override async Task OnParametersSetAsync()
    {
        userdetails = await _ds.GetUserDetails();
        // Sorts first and then filters. For example, Zed/super, Bob/member and Amy/admin become
        // [Amy, Bob], so the count and the table hold two rows.
        lstUserDetails = userdetails.OrderBy(e => e.Nickname).Where(e => e.Role != "super").ToList();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Member List")));
        builder.CloseComponent();

        builder.OpenComponent<MudText>(3);
        builder.AddAttribute(4, "Typo", Typo.h6);
        builder.AddAttribute(5, "Color", Color.Primary);
        builder.AddAttribute(6, "Class", "mb-3");
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(text =>
        {
            text.AddContent(8, "Member List (");
            // While loading, lstUserDetails is null, so the heading reads "Member List (0)" until
            // data arrives.
            text.AddContent(9, (lstUserDetails?.Count ?? 0).ToString());
            text.AddContent(10, ")");
        }));
        builder.CloseComponent();

        if (userdetails == null)
        {
            builder.OpenComponent<MudProgressLinear>(11);
            builder.AddAttribute(12, "Color", Color.Primary);
            builder.AddAttribute(13, "Indeterminate", true);
            builder.AddAttribute(14, "Class", "my-7");
            builder.CloseComponent();
            // Returning here leaves the heading and the bar as the whole page, and the table code
            // is skipped.
            return;
        }

        builder.OpenComponent<MudSimpleTable>(15);
        builder.AddAttribute(16, "Hover", false);
        builder.AddAttribute(17, "Dense", true);
        builder.AddAttribute(18, "FixedHeader", true);
        builder.AddAttribute(19, "Style", "");
        builder.AddAttribute(20, "ChildContent", (RenderFragment)(table =>
        {
            // The header row is written as raw markup, including its whitespace.
            table.AddMarkupContent(21, "<thead><tr><th>Member</th>\r\n                <th style=\"text-align: center\">Admin</th></tr></thead>\r\n        ");
            table.OpenElement(22, "tbody");
            // The loop walks the filtered, sorted list, not the raw userdetails, so rows follow
            // nickname order.
            foreach (var s in lstUserDetails)
            {
                // The role test repeats the filter, so a "super" entry produces no row at this
                // point either.
                if (s.Role == "super")
                    continue;

                table.OpenElement(23, "tr");

                table.OpenElement(24, "td");
                // The link target is the account route followed by the member's Id, for example
                // /account/42.
                string f = "/account/" + s.Id.ToString();
                table.OpenComponent<MudLink>(25);
                table.AddAttribute(26, "Href", f);
                table.AddAttribute(27, "Underline", Underline.None);
                // Since C# 5 each foreach iteration has its own s, so every deferred fragment
                // shows its own member's nickname.
                table.AddAttribute(28, "ChildContent", (RenderFragment)(link => link.AddContent(29, s.Nickname)));
                table.CloseComponent();
                table.CloseElement();

                table.OpenElement(30, "td");
                table.AddAttribute(31, "style", "text-align: center");
                // An exact, case-sensitive match: only the role "admin" shows Yes, and every other
                // role, such as "Admin", shows "-".
                if (s.Role == "admin")
                {
                    table.OpenComponent<MudText>(32);
                    table.AddAttribute(33, "Typo", Typo.body2);
                    table.AddAttribute(34, "ChildContent", (RenderFragment)(text => text.AddContent(35, "Yes")));
                    table.CloseComponent();
                }
                else
                {
                    table.OpenComponent<MudText>(36);
                    table.AddAttribute(37, "Typo", Typo.body2);
                    table.AddAttribute(38, "ChildContent", (RenderFragment)(text => text.AddContent(39, "-")));
                    table.CloseComponent();
                }
                table.CloseElement();

                table.CloseElement();
            }
            table.CloseElement();
        }));
        builder.CloseComponent();
    }
}
