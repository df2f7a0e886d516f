#pragma warning disable 1591

namespace SolmeMex.Droid
{
	/// <summary>
	///  Contains routes to application resources located within the application project.
	/// </summary>
	public partial class Resource
	{
		public partial class Layout
		{
			
			/// <summary>Layout abc_action_bar_title_item</summary>
			public const int abc_action_bar_title_item = 2131427328;
			
			/// <summary>Layout abc_action_bar_up_container</summary>
			public const int abc_action_bar_up_container = 2131427329;
			
			/// <summary>Layout abc_action_menu_item_layout</summary>
			public const int abc_action_menu_item_layout = 2131427330;
			
			/// <summary>Layout abc_action_menu_layout</summary>
			public const int abc_action_menu_layout = 2131427331;
			
			/// <summary>Layout abc_action_mode_bar</summary>
			public const int abc_action_mode_bar = 2131427332;
			
			/// <summary>Layout abc_action_mode_close_item_material</summary>
			public const int abc_action_mode_close_item_material = 2131427333;
			
			/// <summary>Layout abc_activity_chooser_view</summary>
			public const int abc_activity_chooser_view = 2131427334;
			
			/// <summary>Layout abc_activity_chooser_view_list_item</summary>
			public const int abc_activity_chooser_view_list_item = 2131427335;
			
			/// <summary>Layout abc_alert_dialog_button_bar_material</summary>
			public const int abc_alert_dialog_button_bar_material = 2131427336;
			
			/// <summary>Layout abc_alert_dialog_material</summary>
			public const int abc_alert_dialog_material = 2131427337;
			
			/// <summary>Layout abc_alert_dialog_title_material</summary>
			public const int abc_alert_dialog_title_material = 2131427338;
			
			/// <summary>Layout abc_cascading_menu_item_layout</summary>
			public const int abc_cascading_menu_item_layout = 2131427339;
			
			/// <summary>Layout abc_dialog_title_material</summary>
			public const int abc_dialog_title_material = 2131427340;
			
			/// <summary>Layout abc_expanded_menu_layout</summary>
			public const int abc_expanded_menu_layout = 2131427341;
			
			/// <summary>Layout abc_list_menu_item_checkbox</summary>
			public const int abc_list_menu_item_checkbox = 2131427342;
			
			/// <summary>Layout abc_list_menu_item_icon</summary>
			public const int abc_list_menu_item_icon = 2131427343;
			
			/// <summary>Layout abc_list_menu_item_layout</summary>
			public const int abc_list_menu_item_layout = 2131427344;
			
			/// <summary>Layout abc_list_menu_item_radio</summary>
			public const int abc_list_menu_item_radio = 2131427345;
			
			/// <summary>Layout abc_popup_menu_header_item_layout</summary>
			public const int abc_popup_menu_header_item_layout = 2131427346;
			
			/// <summary>Layout abc_popup_menu_item_layout</summary>
			public const int abc_popup_menu_item_layout = 2131427347;
			
			/// <summary>Layout abc_screen_content_include</summary>
			public const int abc_screen_content_include = 2131427348;
			
			/// <summary>Layout abc_screen_simple</summary>
			public const int abc_screen_simple = 2131427349;
			
			/// <summary>Layout abc_screen_simple_overlay_action_mode</summary>
			public const int abc_screen_simple_overlay_action_mode = 2131427350;
			
			/// <summary>Layout abc_screen_toolbar</summary>
			public const int abc_screen_toolbar = 2131427351;
			
			/// <summary>Layout abc_search_dropdown_item_icons_2line</summary>
			public const int abc_search_dropdown_item_icons_2line = 2131427352;
			
			/// <summary>Layout abc_search_view</summary>
			public const int abc_search_view = 2131427353;
			
			/// <summary>Layout abc_select_dialog_material</summary>
			public const int abc_select_dialog_material = 2131427354;
			
			/// <summary>Layout abc_tooltip</summary>
			public const int abc_tooltip = 2131427355;
			
			/// <summary>Layout activity_camera_test</summary>
			public const int activity_camera_test = 2131427500;
			
			/// <summary>Layout activity_jobtracker_signature</summary>
			public const int activity_jobtracker_signature = 2131427501;
			
			/// <summary>Layout add_signature</summary>
			public const int add_signature = 2131427502;
			
			/// <summary>Layout AddAssetItem</summary>
			public const int AddAssetItem = 2131427503;
			
			/// <summary>Layout AddNewFleet</summary>
			public const int AddNewFleet = 2131427356;
			
			/// <summary>Layout AddNote</summary>
			public const int AddNote = 2131427504;
			
			/// <summary>Layout alert_oil_change</summary>
			public const int alert_oil_change = 2131427505;
			
			/// <summary>Layout BarcodeScanOverlay</summary>
			public const int BarcodeScanOverlay = 2131427357;
			
			/// <summary>Layout bottom_mainmenu</summary>
			public const int bottom_mainmenu = 2131427358;
			
			/// <summary>Layout bottom_menu_camera_orient</summary>
			public const int bottom_menu_camera_orient = 2131427359;
			
			/// <summary>Layout bottom_menu_carwash_cancelnote</summary>
			public const int bottom_menu_carwash_cancelnote = 2131427360;
			
			/// <summary>Layout bottom_menu_damage_add</summary>
			public const int bottom_menu_damage_add = 2131427361;
			
			/// <summary>Layout bottom_menu_forms</summary>
			public const int bottom_menu_forms = 2131427362;
			
			/// <summary>Layout bottom_menu_handover</summary>
			public const int bottom_menu_handover = 2131427363;
			
			/// <summary>Layout bottom_menu_handover_signature</summary>
			public const int bottom_menu_handover_signature = 2131427364;
			
			/// <summary>Layout bottom_menu_image_show</summary>
			public const int bottom_menu_image_show = 2131427365;
			
			/// <summary>Layout bottom_menu_jtNote</summary>
			public const int bottom_menu_jtNote = 2131427367;
			
			/// <summary>Layout bottom_menu_jt_pending</summary>
			public const int bottom_menu_jt_pending = 2131427366;
			
			/// <summary>Layout bottom_menu_locations</summary>
			public const int bottom_menu_locations = 2131427368;
			
			/// <summary>Layout bottom_menu_movements</summary>
			public const int bottom_menu_movements = 2131427369;
			
			/// <summary>Layout bottom_menu_movements_list</summary>
			public const int bottom_menu_movements_list = 2131427370;
			
			/// <summary>Layout bottom_menu_movements_reg</summary>
			public const int bottom_menu_movements_reg = 2131427371;
			
			/// <summary>Layout bottom_menu_points</summary>
			public const int bottom_menu_points = 2131427372;
			
			/// <summary>Layout bottom_menu_stock</summary>
			public const int bottom_menu_stock = 2131427373;
			
			/// <summary>Layout bottom_menu_stock_detect</summary>
			public const int bottom_menu_stock_detect = 2131427374;
			
			/// <summary>Layout bottom_menu_stock_location</summary>
			public const int bottom_menu_stock_location = 2131427375;
			
			/// <summary>Layout bottom_menu_stock_lookup</summary>
			public const int bottom_menu_stock_lookup = 2131427376;
			
			/// <summary>Layout bottom_menu_taskdetails</summary>
			public const int bottom_menu_taskdetails = 2131427377;
			
			/// <summary>Layout bottom_menu_worksheet_addpart</summary>
			public const int bottom_menu_worksheet_addpart = 2131427378;
			
			/// <summary>Layout bottom_menu_worksheet_edit</summary>
			public const int bottom_menu_worksheet_edit = 2131427379;
			
			/// <summary>Layout bottom_menu_worksheet_parts</summary>
			public const int bottom_menu_worksheet_parts = 2131427380;
			
			/// <summary>Layout bottom_menu_worksheet_signature</summary>
			public const int bottom_menu_worksheet_signature = 2131427381;
			
			/// <summary>Layout bottom_menu_worksheet_signpad</summary>
			public const int bottom_menu_worksheet_signpad = 2131427382;
			
			/// <summary>Layout bottomsheet_layout3</summary>
			public const int bottomsheet_layout3 = 2131427506;
			
			/// <summary>Layout BottomViewWorksheetActions</summary>
			public const int BottomViewWorksheetActions = 2131427507;
			
			/// <summary>Layout CameraTest</summary>
			public const int CameraTest = 2131427383;
			
			/// <summary>Layout CarWash</summary>
			public const int CarWash = 2131427384;
			
			/// <summary>Layout CarWashDetails</summary>
			public const int CarWashDetails = 2131427385;
			
			/// <summary>Layout CarWashImages</summary>
			public const int CarWashImages = 2131427386;
			
			/// <summary>Layout CarWashImagesHorizontal</summary>
			public const int CarWashImagesHorizontal = 2131427387;
			
			/// <summary>Layout CarWashList</summary>
			public const int CarWashList = 2131427388;
			
			/// <summary>Layout CarWashPreview</summary>
			public const int CarWashPreview = 2131427389;
			
			/// <summary>Layout CustomCamera</summary>
			public const int CustomCamera = 2131427390;
			
			/// <summary>Layout Damage</summary>
			public const int Damage = 2131427391;
			
			/// <summary>Layout DamageDetails</summary>
			public const int DamageDetails = 2131427392;
			
			/// <summary>Layout DamageDiagram</summary>
			public const int DamageDiagram = 2131427393;
			
			/// <summary>Layout Database</summary>
			public const int Database = 2131427394;
			
			/// <summary>Layout DatetimePickers</summary>
			public const int DatetimePickers = 2131427395;
			
			/// <summary>Layout design_bottom_navigation_item</summary>
			public const int design_bottom_navigation_item = 2131427396;
			
			/// <summary>Layout design_bottom_sheet_dialog</summary>
			public const int design_bottom_sheet_dialog = 2131427397;
			
			/// <summary>Layout design_layout_snackbar</summary>
			public const int design_layout_snackbar = 2131427398;
			
			/// <summary>Layout design_layout_snackbar_include</summary>
			public const int design_layout_snackbar_include = 2131427399;
			
			/// <summary>Layout design_layout_tab_icon</summary>
			public const int design_layout_tab_icon = 2131427400;
			
			/// <summary>Layout design_layout_tab_text</summary>
			public const int design_layout_tab_text = 2131427401;
			
			/// <summary>Layout design_menu_item_action_area</summary>
			public const int design_menu_item_action_area = 2131427402;
			
			/// <summary>Layout design_navigation_item</summary>
			public const int design_navigation_item = 2131427403;
			
			/// <summary>Layout design_navigation_item_header</summary>
			public const int design_navigation_item_header = 2131427404;
			
			/// <summary>Layout design_navigation_item_separator</summary>
			public const int design_navigation_item_separator = 2131427405;
			
			/// <summary>Layout design_navigation_item_subheader</summary>
			public const int design_navigation_item_subheader = 2131427406;
			
			/// <summary>Layout design_navigation_menu</summary>
			public const int design_navigation_menu = 2131427407;
			
			/// <summary>Layout design_navigation_menu_item</summary>
			public const int design_navigation_menu_item = 2131427408;
			
			/// <summary>Layout design_text_input_password_icon</summary>
			public const int design_text_input_password_icon = 2131427409;
			
			/// <summary>Layout edit_reservation_dialog</summary>
			public const int edit_reservation_dialog = 2131427508;
			
			/// <summary>Layout FleetDetails</summary>
			public const int FleetDetails = 2131427410;
			
			/// <summary>Layout FleetMenu</summary>
			public const int FleetMenu = 2131427411;
			
			/// <summary>Layout FormQEdit</summary>
			public const int FormQEdit = 2131427412;
			
			/// <summary>Layout FormQuestions</summary>
			public const int FormQuestions = 2131427413;
			
			/// <summary>Layout Forms</summary>
			public const int Forms = 2131427414;
			
			/// <summary>Layout FormSignPad</summary>
			public const int FormSignPad = 2131427415;
			
			/// <summary>Layout FormsList</summary>
			public const int FormsList = 2131427416;
			
			/// <summary>Layout FormsQuestionView</summary>
			public const int FormsQuestionView = 2131427417;
			
			/// <summary>Layout fragment_camera2_video</summary>
			public const int fragment_camera2_video = 2131427418;
			
			/// <summary>Layout FragWorksheetDetailsFragment</summary>
			public const int FragWorksheetDetailsFragment = 2131427509;
			
			/// <summary>Layout GeneralListView</summary>
			public const int GeneralListView = 2131427510;
			
			/// <summary>Layout grid_item</summary>
			public const int grid_item = 2131427511;
			
			/// <summary>Layout GridViewDamage</summary>
			public const int GridViewDamage = 2131427419;
			
			/// <summary>Layout GridViewDisplayLayout</summary>
			public const int GridViewDisplayLayout = 2131427420;
			
			/// <summary>Layout GridViewLayout</summary>
			public const int GridViewLayout = 2131427421;
			
			/// <summary>Layout Handover</summary>
			public const int Handover = 2131427422;
			
			/// <summary>Layout HandoverDetails</summary>
			public const int HandoverDetails = 2131427423;
			
			/// <summary>Layout HandoverImageViewer</summary>
			public const int HandoverImageViewer = 2131427424;
			
			/// <summary>Layout HandoverList</summary>
			public const int HandoverList = 2131427425;
			
			/// <summary>Layout HandoverOverview</summary>
			public const int HandoverOverview = 2131427426;
			
			/// <summary>Layout JtAudits</summary>
			public const int JtAudits = 2131427427;
			
			/// <summary>Layout JtAuditsList</summary>
			public const int JtAuditsList = 2131427428;
			
			/// <summary>Layout JtImages</summary>
			public const int JtImages = 2131427429;
			
			/// <summary>Layout JtMenu</summary>
			public const int JtMenu = 2131427430;
			
			/// <summary>Layout JtNewJob</summary>
			public const int JtNewJob = 2131427431;
			
			/// <summary>Layout JtPending</summary>
			public const int JtPending = 2131427432;
			
			/// <summary>Layout JtPendingDetails</summary>
			public const int JtPendingDetails = 2131427433;
			
			/// <summary>Layout JtPendingList</summary>
			public const int JtPendingList = 2131427434;
			
			/// <summary>Layout JtPendingNotes</summary>
			public const int JtPendingNotes = 2131427435;
			
			/// <summary>Layout JtServiceList</summary>
			public const int JtServiceList = 2131427436;
			
			/// <summary>Layout JtServices</summary>
			public const int JtServices = 2131427437;
			
			/// <summary>Layout JtServicesLayout</summary>
			public const int JtServicesLayout = 2131427512;
			
			/// <summary>Layout JtServicesList</summary>
			public const int JtServicesList = 2131427438;
			
			/// <summary>Layout JtSignature</summary>
			public const int JtSignature = 2131427439;
			
			/// <summary>Layout list_movements_row</summary>
			public const int list_movements_row = 2131427513;
			
			/// <summary>Layout list_site_row</summary>
			public const int list_site_row = 2131427514;
			
			/// <summary>Layout listview_audit_question</summary>
			public const int listview_audit_question = 2131427515;
			
			/// <summary>Layout listview_carwash</summary>
			public const int listview_carwash = 2131427516;
			
			/// <summary>Layout listview_carwashes_layout</summary>
			public const int listview_carwashes_layout = 2131427517;
			
			/// <summary>Layout listview_handover_layout</summary>
			public const int listview_handover_layout = 2131427518;
			
			/// <summary>Layout listview_jobtracker_pendings_layout</summary>
			public const int listview_jobtracker_pendings_layout = 2131427519;
			
			/// <summary>Layout ListViewService</summary>
			public const int ListViewService = 2131427520;
			
			/// <summary>Layout loading</summary>
			public const int loading = 2131427440;
			
			/// <summary>Layout loadingimage</summary>
			public const int loadingimage = 2131427441;
			
			/// <summary>Layout loadingprogress</summary>
			public const int loadingprogress = 2131427442;
			
			/// <summary>Layout login_activity</summary>
			public const int login_activity = 2131427443;
			
			/// <summary>Layout LookupOverviewList</summary>
			public const int LookupOverviewList = 2131427444;
			
			/// <summary>Layout MainMenu</summary>
			public const int MainMenu = 2131427445;
			
			/// <summary>Layout MovementImages</summary>
			public const int MovementImages = 2131427446;
			
			/// <summary>Layout MovementList</summary>
			public const int MovementList = 2131427447;
			
			/// <summary>Layout MovementPreview</summary>
			public const int MovementPreview = 2131427448;
			
			/// <summary>Layout Movements</summary>
			public const int Movements = 2131427449;
			
			/// <summary>Layout MovementSignature</summary>
			public const int MovementSignature = 2131427450;
			
			/// <summary>Layout MovementsOverview</summary>
			public const int MovementsOverview = 2131427451;
			
			/// <summary>Layout mtrl_layout_snackbar</summary>
			public const int mtrl_layout_snackbar = 2131427452;
			
			/// <summary>Layout mtrl_layout_snackbar_include</summary>
			public const int mtrl_layout_snackbar_include = 2131427453;
			
			/// <summary>Layout NoteActivity</summary>
			public const int NoteActivity = 2131427521;
			
			/// <summary>Layout Notes</summary>
			public const int Notes = 2131427522;
			
			/// <summary>Layout notification_action</summary>
			public const int notification_action = 2131427454;
			
			/// <summary>Layout notification_action_tombstone</summary>
			public const int notification_action_tombstone = 2131427455;
			
			/// <summary>Layout notification_media_action</summary>
			public const int notification_media_action = 2131427456;
			
			/// <summary>Layout notification_media_cancel_action</summary>
			public const int notification_media_cancel_action = 2131427457;
			
			/// <summary>Layout notification_template_big_media</summary>
			public const int notification_template_big_media = 2131427458;
			
			/// <summary>Layout notification_template_big_media_custom</summary>
			public const int notification_template_big_media_custom = 2131427459;
			
			/// <summary>Layout notification_template_big_media_narrow</summary>
			public const int notification_template_big_media_narrow = 2131427460;
			
			/// <summary>Layout notification_template_big_media_narrow_custom</summary>
			public const int notification_template_big_media_narrow_custom = 2131427461;
			
			/// <summary>Layout notification_template_custom_big</summary>
			public const int notification_template_custom_big = 2131427462;
			
			/// <summary>Layout notification_template_icon_group</summary>
			public const int notification_template_icon_group = 2131427463;
			
			/// <summary>Layout notification_template_lines_media</summary>
			public const int notification_template_lines_media = 2131427464;
			
			/// <summary>Layout notification_template_media</summary>
			public const int notification_template_media = 2131427465;
			
			/// <summary>Layout notification_template_media_custom</summary>
			public const int notification_template_media_custom = 2131427466;
			
			/// <summary>Layout notification_template_part_chronometer</summary>
			public const int notification_template_part_chronometer = 2131427467;
			
			/// <summary>Layout notification_template_part_time</summary>
			public const int notification_template_part_time = 2131427468;
			
			/// <summary>Layout Ocr</summary>
			public const int Ocr = 2131427469;
			
			/// <summary>Layout PendingJobActivity</summary>
			public const int PendingJobActivity = 2131427523;
			
			/// <summary>Layout photo_grid_view_template</summary>
			public const int photo_grid_view_template = 2131427524;
			
			/// <summary>Layout PointsList</summary>
			public const int PointsList = 2131427470;
			
			/// <summary>Layout result_activity</summary>
			public const int result_activity = 2131427471;
			
			/// <summary>Layout scan_activity</summary>
			public const int scan_activity = 2131427472;
			
			/// <summary>Layout select_dialog_item_material</summary>
			public const int select_dialog_item_material = 2131427473;
			
			/// <summary>Layout select_dialog_multichoice_material</summary>
			public const int select_dialog_multichoice_material = 2131427474;
			
			/// <summary>Layout select_dialog_singlechoice_material</summary>
			public const int select_dialog_singlechoice_material = 2131427475;
			
			/// <summary>Layout service_list_row</summary>
			public const int service_list_row = 2131427525;
			
			/// <summary>Layout signature_pad_layout</summary>
			public const int signature_pad_layout = 2131427476;
			
			/// <summary>Layout SplashScreen</summary>
			public const int SplashScreen = 2131427477;
			
			/// <summary>Layout Stock</summary>
			public const int Stock = 2131427478;
			
			/// <summary>Layout StockImages</summary>
			public const int StockImages = 2131427479;
			
			/// <summary>Layout StockLookupList</summary>
			public const int StockLookupList = 2131427480;
			
			/// <summary>Layout support_simple_spinner_dropdown_item</summary>
			public const int support_simple_spinner_dropdown_item = 2131427481;
			
			/// <summary>Layout TaskChecks</summary>
			public const int TaskChecks = 2131427482;
			
			/// <summary>Layout TaskChecks_fragment</summary>
			public const int TaskChecks_fragment = 2131427526;
			
			/// <summary>Layout TaskDetails</summary>
			public const int TaskDetails = 2131427483;
			
			/// <summary>Layout TaskDetailsMap</summary>
			public const int TaskDetailsMap = 2131427484;
			
			/// <summary>Layout TaskDetailsView</summary>
			public const int TaskDetailsView = 2131427485;
			
			/// <summary>Layout TaskOverview</summary>
			public const int TaskOverview = 2131427486;
			
			/// <summary>Layout TasksOverViewList</summary>
			public const int TasksOverViewList = 2131427487;
			
			/// <summary>Layout textbox_note</summary>
			public const int textbox_note = 2131427527;
			
			/// <summary>Layout textbox_remark</summary>
			public const int textbox_remark = 2131427528;
			
			/// <summary>Layout worksheet_labour</summary>
			public const int worksheet_labour = 2131427529;
			
			/// <summary>Layout worksheet_labour_create</summary>
			public const int worksheet_labour_create = 2131427530;
			
			/// <summary>Layout worksheet_parts_add_popup</summary>
			public const int worksheet_parts_add_popup = 2131427531;
			
			/// <summary>Layout worksheet_signature</summary>
			public const int worksheet_signature = 2131427532;
			
			/// <summary>Layout WorksheetCreate</summary>
			public const int WorksheetCreate = 2131427488;
			
			/// <summary>Layout WorksheetDetails</summary>
			public const int WorksheetDetails = 2131427489;
			
			/// <summary>Layout WorksheetDetailsView</summary>
			public const int WorksheetDetailsView = 2131427490;
			
			/// <summary>Layout WorksheetLabour</summary>
			public const int WorksheetLabour = 2131427491;
			
			/// <summary>Layout WorksheetLabourCreate</summary>
			public const int WorksheetLabourCreate = 2131427492;
			
			/// <summary>Layout WorksheetLabourList</summary>
			public const int WorksheetLabourList = 2131427493;
			
			/// <summary>Layout WorksheetOverview</summary>
			public const int WorksheetOverview = 2131427494;
			
			/// <summary>Layout WorksheetOverviewList</summary>
			public const int WorksheetOverviewList = 2131427495;
			
			/// <summary>Layout WorksheetPartsList</summary>
			public const int WorksheetPartsList = 2131427496;
			
			/// <summary>Layout WorksheetSignature</summary>
			public const int WorksheetSignature = 2131427497;
			
			/// <summary>Layout zxingscanneractivitylayout</summary>
			public const int zxingscanneractivitylayout = 2131427498;
			
			/// <summary>Layout zxingscannerfragmentlayout</summary>
			public const int zxingscannerfragmentlayout = 2131427499;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Menu
		{
			
			/// <summary>Menu bottom_nav_task</summary>
			public const int bottom_nav_task = 2131492864;
			
			/// <summary>Menu bottom_nav_task_check</summary>
			public const int bottom_nav_task_check = 2131492865;
			
			/// <summary>Menu bottom_nav_worksheet</summary>
			public const int bottom_nav_worksheet = 2131492866;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public partial class Mipmap
		{
			
			// aapt resource value: 0x7f0d0000
			public const int ic_launcher = 2131558400;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public partial class String
		{
			
			public const int abc_action_bar_home_description = 2131623952;
			
			public const int abc_action_bar_up_description = 2131623953;
			
			public const int abc_action_menu_overflow_description = 2131623954;
			
			public const int abc_action_mode_done = 2131623955;
			
			public const int abc_activitychooserview_choose_application = 2131623957;
			
			public const int abc_activity_chooser_view_see_all = 2131623956;
			
			public const int abc_capital_off = 2131623958;
			
			public const int abc_capital_on = 2131623959;
			
			public const int abc_font_family_body_1_material = 2131623960;
			
			public const int abc_font_family_body_2_material = 2131623961;
			
			public const int abc_font_family_button_material = 2131623962;
			
			public const int abc_font_family_caption_material = 2131623963;
			
			public const int abc_font_family_display_1_material = 2131623964;
			
			public const int abc_font_family_display_2_material = 2131623965;
			
			public const int abc_font_family_display_3_material = 2131623966;
			
			public const int abc_font_family_display_4_material = 2131623967;
			
			public const int abc_font_family_headline_material = 2131623968;
			
			public const int abc_font_family_menu_material = 2131623969;
			
			public const int abc_font_family_subhead_material = 2131623970;
			
			public const int abc_font_family_title_material = 2131623971;
			
			public const int abc_menu_alt_shortcut_label = 2131623972;
			
			public const int abc_menu_ctrl_shortcut_label = 2131623973;
			
			public const int abc_menu_delete_shortcut_label = 2131623974;
			
			public const int abc_menu_enter_shortcut_label = 2131623975;
			
			public const int abc_menu_function_shortcut_label = 2131623976;
			
			public const int abc_menu_meta_shortcut_label = 2131623977;
			
			public const int abc_menu_shift_shortcut_label = 2131623978;
			
			public const int abc_menu_space_shortcut_label = 2131623979;
			
			public const int abc_menu_sym_shortcut_label = 2131623980;
			
			public const int abc_prepend_shortcut_label = 2131623981;
			
			public const int abc_searchview_description_clear = 2131623983;
			
			public const int abc_searchview_description_query = 2131623984;
			
			public const int abc_searchview_description_search = 2131623985;
			
			public const int abc_searchview_description_submit = 2131623986;
			
			public const int abc_searchview_description_voice = 2131623987;
			
			public const int abc_search_hint = 2131623982;
			
			public const int abc_shareactionprovider_share_with = 2131623988;
			
			public const int abc_shareactionprovider_share_with_application = 2131623989;
			
			public const int abc_toolbar_collapse_description = 2131623990;
			
			public const int Action = 2131623936;
			
			public const int action_settings = 2131623991;
			
			public const int adblue = 2131623992;
			
			public const int @add = 2131623993;
			
			public const int AddImage = 2131623937;
			
			public const int addimages = 2131623994;
			
			public const int appbar_scrolling_view_behavior = 2131623996;
			
			public const int ApplicationName = 2131623938;
			
			public const int app_name = 2131623995;
			
			public const int bottom_sheet_behavior = 2131623997;
			
			public const int btnhistory = 2131623998;
			
			public const int btnlookup = 2131623999;
			
			public const int cancel = 2131624000;
			
			public const int carreg = 2131624001;
			
			public const int carregnotfound = 2131624002;
			
			public const int character_counter_content_description = 2131624003;
			
			public const int character_counter_pattern = 2131624004;
			
			public const int Chip = 2131623939;
			
			public const int clickreg = 2131624005;
			
			public const int Close = 2131623940;
			
			public const int com_crashlytics_android_build_id = 2131624006;
			
			public const int comment = 2131624007;
			
			public const int common_google_play_services_enable_button = 2131624008;
			
			public const int common_google_play_services_enable_text = 2131624009;
			
			public const int common_google_play_services_enable_title = 2131624010;
			
			public const int common_google_play_services_install_button = 2131624011;
			
			public const int common_google_play_services_install_text = 2131624012;
			
			public const int common_google_play_services_install_title = 2131624013;
			
			public const int common_google_play_services_notification_channel_name = 2131624014;
			
			public const int common_google_play_services_notification_ticker = 2131624015;
			
			public const int common_google_play_services_unknown_issue = 2131624016;
			
			public const int common_google_play_services_unsupported_text = 2131624017;
			
			public const int common_google_play_services_update_button = 2131624018;
			
			public const int common_google_play_services_update_text = 2131624019;
			
			public const int common_google_play_services_update_title = 2131624020;
			
			public const int common_google_play_services_updating_text = 2131624021;
			
			public const int common_google_play_services_wear_update_text = 2131624022;
			
			public const int common_open_on_phone = 2131624023;
			
			public const int common_signin_button_text = 2131624024;
			
			public const int common_signin_button_text_long = 2131624025;
			
			public const int complete = 2131624026;
			
			public const int customer = 2131624027;
			
			public const int default_web_client_id = 2131624028;
			
			public const int Delete = 2131623941;
			
			public const int DeleteImage = 2131623942;
			
			public const int Dent = 2131623943;
			
			public const int description_info = 2131624029;
			
			public const int detectnumberplate = 2131624030;
			
			public const int diesel = 2131624031;
			
			public const int enterreg = 2131624032;
			
			public const int errornodata = 2131624033;
			
			public const int fab_transformation_scrim_behavior = 2131624034;
			
			public const int fab_transformation_sheet_behavior = 2131624035;
			
			public const int firebase_database_url = 2131624036;
			
			public const int fuel = 2131624037;
			
			public const int gcm_defaultSenderId = 2131624038;
			
			public const int google_api_key = 2131624039;
			
			public const int google_app_id = 2131624040;
			
			public const int google_crash_reporting_api_key = 2131624041;
			
			public const int google_storage_bucket = 2131624042;
			
			public const int Hello = 2131623944;
			
			public const int hide_bottom_view_on_scroll_behavior = 2131624043;
			
			public const int ImageDeleted = 2131623945;
			
			public const int information = 2131624044;
			
			public const int library_name = 2131624045;
			
			public const int login = 2131624046;
			
			public const int make = 2131624047;
			
			public const int manualentry = 2131624048;
			
			public const int menu = 2131624049;
			
			public const int mileage = 2131624050;
			
			public const int model = 2131624051;
			
			public const int mtrl_chip_close_icon_content_description = 2131624052;
			
			public const int note = 2131624053;
			
			public const int oil = 2131624054;
			
			public const int Other = 2131623946;
			
			public const int parkingbay = 2131624055;
			
			public const int password = 2131624056;
			
			public const int password_toggle_content_description = 2131624057;
			
			public const int path_password_eye = 2131624058;
			
			public const int path_password_eye_mask_strike_through = 2131624059;
			
			public const int path_password_eye_mask_visible = 2131624060;
			
			public const int path_password_strike_through = 2131624061;
			
			public const int pending = 2131624062;
			
			public const int petrol = 2131624063;
			
			public const int pleaseselect = 2131624064;
			
			public const int pleasesign = 2131624065;
			
			public const int pleasewait = 2131624066;
			
			public const int project_id = 2131624067;
			
			public const int @record = 2131624068;
			
			public const int regfound = 2131624069;
			
			public const int removethisimage = 2131624098;
			
			public const int rescan = 2131624070;
			
			public const int Save = 2131623947;
			
			public const int scanbarcode = 2131624071;
			
			public const int scanplateagain = 2131624072;
			
			public const int Scratch = 2131623948;
			
			public const int Scuff = 2131623949;
			
			public const int search = 2131624073;
			
			public const int search_menu_title = 2131624074;
			
			public const int selectcarreg = 2131624076;
			
			public const int selectcode = 2131624077;
			
			public const int selectcustomer = 2131624078;
			
			public const int selectDamageType = 2131624075;
			
			public const int selectdetails = 2131624079;
			
			public const int selectfuel = 2131624080;
			
			public const int selectmake = 2131624081;
			
			public const int selectmodel = 2131624082;
			
			public const int selectonecode = 2131624083;
			
			public const int selectparking = 2131624084;
			
			public const int selectparkingarea = 2131624085;
			
			public const int signature_pad_caption_text = 2131624086;
			
			public const int signature_pad_clear_label_text = 2131624087;
			
			public const int signature_pad_prompt_text = 2131624088;
			
			public const int signin = 2131624089;
			
			public const int status_bar_notification_info_overflow = 2131624090;
			
			public const int stop = 2131624091;
			
			public const int takeimageq = 2131624092;
			
			public const int Upload = 2131623950;
			
			public const int username = 2131624093;
			
			public const int vehiclecheck = 2131624094;
			
			public const int ViewImages = 2131623951;
			
			public const int vin = 2131624095;
			
			public const int wantaddvehicle = 2131624096;
			
			public const int welcome = 2131624097;
			
			public const int Yes = 2131624099;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
