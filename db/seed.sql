-- Reference rows the code assumes, and the administrator account (admin@example.org / Admin123!).
insert into report_period (report_period_id, period) values (1, 'Q1'), (2, 'Q2'), (3, 'Q3'), (4, 'Q4'), (5, 'Annual');
insert into indicator_type (indicator_type_id, indicator_type) values (1, 'Output'), (2, 'Process');
insert into indicator_status (status_id, status) values (1, 'Delayed'), (2, 'OnGoing'), (3, 'Completed');
insert into report_status (report_status_id, status) values (1, 'Saved'), (2, 'Approved');
insert into role (role_id, role) values (1, 'Administrator'), (2, 'IP'), (3, 'Programme');
insert into region (region_id, name) values (1, 'Central'), (2, 'North'), (3, 'South'), (4, 'East'), (5, 'West');
insert into ip_classification (ip_classification_id, classification) values (1, 'NGO'), (2, 'Government'), (3, 'UN Agency');
insert into beneficiary (beneficiary_id, name, active) values (1, 'Children', 1), (2, 'Youth', 1), (3, 'Adults', 1);
insert into "user" (user_id, roles, email, first_name, last_name, password, active, send_email)
  values (1, 'Administrator,', 'admin@example.org', 'System', 'Administrator', 'QWRtaW4xMjMh', 1, 0);
alter table region alter column region_id restart with 6;
alter table ip_classification alter column ip_classification_id restart with 4;
alter table beneficiary alter column beneficiary_id restart with 4;
alter table "user" alter column user_id restart with 2;
